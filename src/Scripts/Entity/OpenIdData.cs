#region 模块信息
/*************************************************************************************
* 文 时间 : 2017.09.11     
* 描述 : openi信息
*************************************************************************************/
#endregion 


namespace Scripts.Entity
{
    /// <summary>
    /// Two ints, userid and is_haveopenid, exposed as plain get/set properties. is_haveopenid is an
    /// int rather than a bool, so any integer can be stored, and this class does not define which
    /// values mean yes.
    /// </summary>
    public class OpenIdData
    {
        private int userid1;
        private int is_haveopenid1;

        public int userid
        {
            get { return userid1; }
            set { userid1 = value; }
        }

        public int is_haveopenid
        {
            get { return is_haveopenid1; }
            set { is_haveopenid1 = value; }
        }
    }
}
