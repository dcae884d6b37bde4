/*
 * Describes one play session of a game for a user. The ids, score, creation time, two durations
 * and the eye played are all uint, name and accuracy are strings, and the two frequencies are
 * whole numbers. Each property is a plain get/set over its own private field, so nothing is
 * validated; numbers start at 0 and strings at null. directeye is a raw number with no meaning
 * given here, and accuracy is text that this class never parses. The two durations are separate
 * fields, so neither is derived from the other.
 */
namespace Scripts.Entity
{
    public class TrainRecordGame
    {
        private uint userid1;
        private uint gameid1;
        private uint score1;
        private uint creattime1;
        private uint playtime1;
        private uint train_time1;
        private uint directeye1;
        private string name1;
        private string accuracy1;
        private uint spatialFrequency1;
        private uint flickerFrequency1;

        public uint userid
        {
            get { return userid1; }
            set { userid1 = value; }
        }

        public uint gameid
        {
            get { return gameid1; }
            set { gameid1 = value; }
        }

        public uint score
        {
            get { return score1; }
            set { score1 = value; }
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

        public uint spatialFrequency
        {
            get { return spatialFrequency1; }
            set { spatialFrequency1 = value; }
        }

        public uint flickerFrequency
        {
            get { return flickerFrequency1; }
            set { flickerFrequency1 = value; }
        }
    }
}
