namespace Scripts.Entity
{
    /// <summary>
    /// info 0: the account is not initialised yet; trainstat 0: yesterday's training was not finished;
    /// tongshicheck_count / hospitalcase_count: days until the next vision check / clinic info change.
    /// </summary>
    public class UserState
    {
        public uint info { get; set; }
        public uint trainstat { get; set; }
        public uint tongshicheck_count { get; set; }
        public uint over_count { get; set; }
        public uint is_recharge { get; set; }
        public uint hospitalcase_count { get; set; }
    }
}
