/*
 * Holds login form state. The fields start as empty strings and false rather than null, and the
 * two-argument constructor replaces only account and password, leaving isRememberPassword false.
 * Neither constructor checks its input, so a null passed in is stored as null.
 */
namespace Scripts.Entity
{
    public class LoginInfo
    {
        /// <summary>
        /// 账号
        /// </summary>
        public string account = "";
        /// <summary>
        /// 密码
        /// </summary>
        public string password = "";
        /// <summary>
        /// 是否记住密码
        /// </summary>
        public bool isRememberPassword = false;

        public LoginInfo()
        {

        }
        public LoginInfo(string account, string password)
        {
            this.account = account;
            this.password = password;
        }
    }
}
