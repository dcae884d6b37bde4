namespace Scripts.Entity
{
    /// <summary>
    /// One vision record: the corrected vision of each eye as decimal text, e.g. "0.8".
    /// </summary>
    public class VisionImprove
    {
        public uint userid { get; set; }
        public uint creattime { get; set; }
        public string leftdegree { get; set; }
        public string rightdegree { get; set; }
    }
}
