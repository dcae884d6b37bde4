/*
 * Three uint values for one user, namely an id, a creation time and a stereopsis value, declared
 * on a single field line. They are exposed as plain get/set properties without checks, so each
 * starts at 0 and none can be negative.
 */
namespace Scripts.Entity
{
    public class StereopsisImprove
    {
        //UID：用户ID ，创建时间：creattime
        //立体视度量值（根据弧秒换算）,立体视度量(根据弧秒换算)，故左右眼相同
        private uint userid1, creattime1, stereopsis1;

        public uint userid
        {
            get { return userid1; }
            set { userid1 = value; }
        }
        public uint creattime
        {
            get { return creattime1; }
            set { creattime1 = value; }
        }
        public uint stereopsis
        {
            get { return stereopsis1; }
            set { stereopsis1 = value; }
        }

    }
}
