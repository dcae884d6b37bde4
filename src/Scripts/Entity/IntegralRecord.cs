#region 模块信息
/*************************************************************************************
* 文 时间 : 2017.08.31     
* 描述 : 游戏收费记录 
*************************************************************************************/
#endregion  



namespace Scripts.Entity
{
    /// <summary>
    /// One points record for a user: a uint creation time, plus type and integral kept as strings.
    /// The amount is not a number here and must be parsed before any arithmetic.
    /// </summary>
    public class IntegralRecord
    {
        private uint userid1;
        /// <summary>
        /// A uint that is 0 until set; this class never converts it to a date.
        /// </summary>
        private uint creattime1;
        private string type1;
        private string integral1;

        public uint userid
        {
            get { return userid1; }
            set { userid1 = value; }
        }

        public uint creattime
        {
            get { return creattime1; }
            set { creattime1 = value; }
        }

        public string type
        {
            get { return type1; }
            set { type1 = value; }
        }

        public string integral
        {
            get { return integral1; }
            set { integral1 = value; }
        }

    }
}
