/*
 * Holds the account data as public get-set properties, so the fields can be filled by name and
 * changed in place by the home model.
 */
namespace Scripts.Entity
{
    /// <summary>
    /// The logged-in account as the login reply gives it: the UserInfo fields plus account, settings and state.
    /// </summary>
    public class UserProfile : UserInfo
    {
        public string usertype { get; set; }
        public uint userstate { get; set; }
        /// <summary>
        /// HomeModel writes this both when an upgrade is sent and when the server confirms one.
        /// </summary>
        public uint petlevel { get; set; }
        public uint is_inhospital { get; set; }
        public uint is_cloaseintegral { get; set; }
        public uint is_check { get; set; }
        /// <summary>
        /// Unix seconds; HomeModel sets it to now after the day's points are paid.
        /// </summary>
        public uint lasttime { get; set; }
        public uint Consecutivedays { get; set; }
        public string szAccounts { get; set; }
        public string szPassword { get; set; }
        public string openid { get; set; }
        public string szHospital { get; set; }
        public uint lspatialFrequency { get; set; }
        public uint lflickerFrequency { get; set; }
        public uint rspatialFrequency { get; set; }
        public uint rflickerFrequency { get; set; }
        public uint is_selfstart { get; set; }
        public uint is_childgame { get; set; }
    }
}
