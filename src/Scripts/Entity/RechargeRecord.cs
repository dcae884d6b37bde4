/*
 * Records one top-up order. ordercode, ctype, count and price are all strings, so count and price
 * are not numbers here and need parsing before any arithmetic; crtime is a uint. Every property is
 * a plain get/set over its field.
 */
namespace Scripts.Entity
{
    public class RechargeRecord
    {
        private string ordercode1;
        private string ctype1;
        private string count1;
        private string price1;
        private uint crtime1;

        public string ordercode
        {
            get { return ordercode1; }
            set { ordercode1 = value; }
        }

        public string ctype
        {
            get { return ctype1; }
            set { ctype1 = value; }
        }

        public string count
        {
            get { return count1; }
            set { count1 = value; }
        }

        public string price
        {
            get { return price1; }
            set { price1 = value; }
        }

        public uint crtime
        {
            get { return crtime1; }
            set { crtime1 = value; }
        }
    }
}
