#region 模块信息
/*************************************************************************************
* 文 件 名: UserInfo.cs        
* 摘 要: 用户实体类
* 当前版本: v1.1
*************************************************************************************/
#endregion 

namespace Scripts.Entity
{
    /// <summary>
    /// Holds a user's profile, doctor id and balance counters as plain get/set properties without
    /// checks. The uint counters start at 0 and cannot go negative, and the strings start at null.
    /// </summary>
    public class UserInfo
    {
        private uint faceid1;
        private uint doctorid1;
        /// <summary>
        /// has_recharge and has_consume are uint, not bool, so any whole number can be stored; this
        /// class gives their values no meaning.
        /// </summary>
        private uint has_recharge1;
        private uint has_consume1;
        private uint over_count1;
        private uint gift_count1;
        private uint integral1;
        private string szAddress1;
        private string szName1;
        /// <summary>
        /// The sz fields, such as address, name, birthday and mobile, are free text with no format
        /// checks.
        /// </summary>
        private string szPriove1;
        private string szBirthdayDate1;
        private string szCity1;
        private string szMobile1;
        private string szSex1;
        private uint userid1;
        public uint faceid
        {
            get { return faceid1; }
            set { faceid1 = value; }
        }

        public uint doctorid
        {
            get { return doctorid1; }
            set { doctorid1 = value; }
        }

        public uint has_recharge
        {
            get { return has_recharge1; }
            set { has_recharge1 = value; }
        }

        public uint has_consume
        {
            get { return has_consume1; }
            set { has_consume1 = value; }
        }

        public uint over_count
        {
            get { return over_count1; }
            set { over_count1 = value; }
        }

        public uint gift_count
        {
            get { return gift_count1; }
            set { gift_count1 = value; }
        }

        public string szAddress
        {
            get { return szAddress1; }
            set { szAddress1 = value; }
        }

        public string szName
        {
            get { return szName1; }
            set { szName1 = value; }
        }

        public string szPriove
        {
            get { return szPriove1; }
            set { szPriove1 = value; }
        }

        public string szBirthdayDate
        {
            get { return szBirthdayDate1; }
            set { szBirthdayDate1 = value; }
        }

        public string szCity
        {
            get { return szCity1; }
            set { szCity1 = value; }
        }

        public string szMobile
        {
            get { return szMobile1; }
            set { szMobile1 = value; }
        }

        public string szSex
        {
            get { return szSex1; }
            set { szSex1 = value; }
        }

        /// <summary>
        /// Reads and writes through the over_count property, so both properties share over_count1.
        /// For example, setting overCount to 3 makes over_count return 3.
        /// </summary>
        public uint overCount
        {
            get { return over_count; }
            set { over_count = value; }
        }

        public uint userid
        {
            get { return userid1; }
            set { userid1 = value; }
        }

        public uint integral
        {
            get { return integral1; }
            set { integral1 = value; }
        }
        /// <summary>
        /// Joins name:value pairs with a comma and a space, ending with userid. A null string adds
        /// empty text, so an unset szCity prints as "szCity:" with nothing after it. With faceid 1
        /// and doctorid 4 the line begins faceid:1, doctorid:4. integral and overCount are not
        /// printed, though over_count already shows the shared field.
        /// </summary>
        public override string ToString()
        {
            return "faceid:" + faceid + ", doctorid:" + doctorid + ", has_recharge:" + has_recharge + ", has_consume:" + has_consume + ", over_count:" + over_count + ", gift_count:" + gift_count + ", szAddress:" + szAddress + ", szName:" + szName + ", szPriove:" + szPriove
                + ", szBirthdayDate:" + szBirthdayDate + ", szCity:" + szCity + ", szMobile:" + szMobile + ", szSex:" + szSex + ", userid:" + userid;
        }
    }
}
