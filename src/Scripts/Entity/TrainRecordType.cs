/*
 * Describes one play record grouped by type. Seven uint values are declared on one line and three
 * strings on the next. Every property is a plain get/set over its field without checks, so numbers
 * start at 0 and strings at null. Compared with TrainRecordGame, it carries typeid instead of
 * gameid, adds ugar_id and tascomrates, and has neither score nor the two frequency values.
 */
namespace Scripts.Entity
{
    public class TrainRecordType
    {
        //玩耍详细记录
        //ugar_id：玩耍记录ID。uid：用户ID。typeid：类型ID。creatime：创建时间。playtime：玩耍时长（min）。train_time：
        //总游戏时间（min）。directeye：玩耍眼睛。name：用户名。accuracy ：玩耍感受正确率。tascomrates：测试比率。



        private uint ugar_id1, userid1, typeid1, creattime1, playtime1, train_time1, directeye1;
        private string name1, accuracy1, tascomrates1;

        public uint ugar_id
        {
            get { return ugar_id1; }
            set { ugar_id1 = value; }
        }

        public uint userid
        {
            get { return userid1; }
            set { userid1 = value; }
        }

        public uint typeid
        {
            get { return typeid1; }
            set { typeid1 = value; }
        }

        public uint creattime
        {
            get { return creattime1; }
            set { creattime1 = value; }
        }

        public uint playtime
        {
            get { return playtime1; }
            set { playtime1 = value; }
        }

        public uint train_time
        {
            get { return train_time1; }
            set { train_time1 = value; }
        }

        public uint directeye
        {
            get { return directeye1; }
            set { directeye1 = value; }
        }

        public string name
        {
            get { return name1; }
            set { name1 = value; }
        }

        public string accuracy
        {
            get { return accuracy1; }
            set { accuracy1 = value; }
        }

        public string tascomrates
        {
            get { return tascomrates1; }
            set { tascomrates1 = value; }
        }
    }
}
