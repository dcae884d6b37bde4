#region 模块信息
/*************************************************************************************
* 文 时间 : 2017.08.31     
* 描述 : 一次游戏记录  
*************************************************************************************/
#endregion  

using System.Collections.Generic;

namespace Scripts.Entity
{
    /// <summary>
    /// 一次Gabor游戏记录
    /// </summary>
    public class GaborData
    {
        /// <summary>
        /// 背景灰度图关节点信息
        /// </summary>
        public List<string> GrayStringList;        
        /// <summary>
        /// 白色噪点图关节点信息s
        /// </summary>
        public List<string> WhiteStringList;
        /// <summary>
        /// These fields hold pixel lengths for 5 cm and 10 cm, stored next to PPI. As a worked
        /// example, at 254 PPI a 5 cm length is 5 / 2.54 × 254 = 500 pixels. Nothing in this class
        /// derives one value from another.
        /// </summary>
        public float FiveCMPixel;
        public float TenCMPixel;
        /// <summary>
        ///  new_move_time
        /// </summary>
        public string NMT;
        public int PPI;
    }
}
