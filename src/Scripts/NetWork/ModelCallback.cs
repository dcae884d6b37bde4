namespace Scripts.NetWork
{
    /// <summary>
    /// One server message: data is the JSON text of the reply, read by the handler of protocol.
    /// </summary>
    public class ModelCallback
    {
        public int protocol { get; set; }
        public int code { get; set; }
        public string data { get; set; }
    }
}
