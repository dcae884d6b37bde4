/*
 * Four auto-properties: an int userid and three strings, all stored exactly as assigned.
 */
namespace Scripts.Entity
{
    public class DisplayInfo
    {
        public int userid { get; set; }
        public string argstr { get; set; }
        public string gaborarg { get; set; }
        public string gaborfilterarg { get; set; }
    }
}
