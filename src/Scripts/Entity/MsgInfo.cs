/*
 * One message record: int userid and createtime over private fields, the text msg, and a uint
 * msgreturn auto-property. Each value starts at 0 or null, and nothing is checked on the way in.
 */
namespace Scripts.Entity{
    public class MsgInfo{
        
        private int userid1;
        private int createTime1;
        private string msg1;

        public int userid
        {
            get { return userid1; }
            set { userid1 = value; }
        }

        public int createtime
        {
            get { return createTime1; }
            set { createTime1 = value; }
        }

        public string msg
        {
            get { return msg1; }
            set { msg1 = value; }
        }

        public uint msgreturn{get;set;}
    }
}
