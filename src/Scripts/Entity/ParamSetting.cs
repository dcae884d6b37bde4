#region 模块信息
/*************************************************************************************
* 文 时间 : 2017.07.25     
* 描述 : 获取医生端设置类  
*************************************************************************************/
#endregion  


namespace Scripts.Entity
{
    /// <summary>
    /// Holds per-eye frequency settings and two switches as plain uint properties. Left and right
    /// values are separate fields, so setting lspatialFrequency leaves rspatialFrequency untouched.
    /// </summary>
    public class ParamSetting
    {
        
        /// <summary>
        /// Frequencies are whole uint numbers, so a fractional value cannot be stored and a
        /// negative one is impossible.
        /// </summary>
        private uint lspatialFrequency1;
        private uint lflickerFrequency1;
        private uint rspatialFrequency1;
        private uint rflickerFrequency1;
        /// <summary>
        /// is_selfstart and is_childgame are uint, not bool, so any whole number can be stored;
        /// this class does not say which values count as on.
        /// </summary>
        private uint is_selfstart1;
        private uint is_childgame1;

        public uint is_selfstart
        {
            get { return is_selfstart1; }
            set { is_selfstart1 = value; }
        }

        public uint is_childgame
        {
            get { return is_childgame1; }
            set { is_childgame1 = value; }
        }

        public uint lspatialFrequency
        {
            get { return lspatialFrequency1; }
            set { lspatialFrequency1 = value; }
        }

        public uint lflickerFrequency
        {
            get { return lflickerFrequency1; }
            set { lflickerFrequency1 = value; }
        }

        public uint rspatialFrequency
        {
            get { return rspatialFrequency1; }
            set { rspatialFrequency1 = value; }
        }

        public uint rflickerFrequency
        {
            get { return rflickerFrequency1; }
            set { rflickerFrequency1 = value; }
        }
    }
}
