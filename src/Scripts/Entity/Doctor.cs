/*
 * Pairs a uint doctorid with a name string. Both are plain get/set properties, 0 and null until
 * set.
 */
namespace Scripts.Entity
{
    public class Doctor
    {
        private uint doctorid1;
        private string szname1;

        public uint doctorid
        {
            get { return doctorid1; }
            set { doctorid1 = value; }
        }

        public string szname
        {
            get { return szname1; }
            set { szname1 = value; }
        }
    }
}
