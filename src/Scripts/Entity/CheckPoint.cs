#region 模块信息
/*************************************************************************************
* 文 件 名: Checkpoint.cs        
* 摘 要: 判断是否解封章节类
* 当前版本: v1.1
*************************************************************************************/
#endregion
namespace Scripts.Entity
{
    /// <summary>
    /// Plain record of one chapter entry. Every property reads and writes its backing field without
    /// checks, so lockState takes any uint and next_cpid is not matched against the cpid of any
    /// other CheckPoint.
    /// </summary>
    public class CheckPoint
    {
        uint cpid1; //?章节ID
        uint next_cpid1; //下一章节ID
        /// <summary>
        /// A raw number; this class gives none of its values a meaning.
        /// </summary>
        uint lockState1; //章节状态
        string checkpointname1;

        public uint cpid
        {
            get { return cpid1; }
            set { cpid1 = value; }
        }

        public uint next_cpid
        {
            get { return next_cpid1; }
            set { next_cpid1 = value; }
        }

        public uint lockState
        {
            get { return lockState1; }
            set { lockState1 = value; }
        }

        public string checkpointname
        {
            get { return checkpointname1; }
            set { checkpointname1 = value; }
        }


    }
}
