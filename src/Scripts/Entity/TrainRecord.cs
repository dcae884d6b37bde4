#region 模块信息
/*************************************************************************************
* 文 时间 : 2017.08.31     
* 描述 : Gabor 游戏记录
*************************************************************************************/
#endregion  



namespace Scripts.Entity
{
    /// <summary>
    /// One training record keyed by ugar_id. It holds a creation time and two separate durations as
    /// uint, and accuracy and tascomrates as strings. Every property is a plain get/set without
    /// checks.
    /// </summary>
    public class TrainRecord
    {
        private uint ugar_id1;
        private uint creattime1;
        /// <summary>
        /// playtime and train_time are independent fields; neither is computed from the other.
        /// </summary>
        private uint playtime1;
        private uint train_time1;
        /// <summary>
        /// accuracy and tascomrates are text, so any rate must be parsed before it can be compared
        /// or summed.
        /// </summary>
        private string accuracy1;
        private string tascomrates1;

        public uint ugar_id
        {
            get { return ugar_id1; }
            set { ugar_id1 = value; }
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
