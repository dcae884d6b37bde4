namespace Scripts.Entity
{
    /// <summary>
    /// Today's plan for one training type and eye (directeye, see TrainDirection); times in seconds.
    /// </summary>
    public class UserTrain
    {
        public uint typeid { get; set; }
        public uint directeye { get; set; }
        public uint trainTime { get; set; }
        public uint playtime { get; set; }
        public string typename { get; set; }
    }
}
