#region 模块信息
/*************************************************************************************
* 文 时间 : 2017.08.31     
* 描述 : 游戏信息
*************************************************************************************/
#endregion  



namespace Scripts.Entity
{
    /// <summary>
    /// Carries one game's settings and results for a user as plain get/set properties without
    /// checks. Numbers start at 0 and strings at null.
    /// </summary>
    public class GameInfo
    {
        private uint userid1;
        private uint typeid1;
        /// <summary>
        /// typyname and gamename are free text kept next to the numeric typeid and gameId; nothing
        /// keeps the names in step with the ids.
        /// </summary>
        private string typyname1;
        private string gamename1;
        /// <summary>
        /// traintime, hasplaytime and playtime are three separate uint counters. None is derived
        /// from the others, so each must be set on its own.
        /// </summary>
        private uint traintime1;
        private uint hasplaytime1;
        private uint playtime1;
        /// <summary>
        /// Both frequencies are whole uint numbers, so neither a fraction nor a negative value can
        /// be stored.
        /// </summary>
        private uint spatialFrequency1;
        private uint flickerFrequency1;
        /// <summary>
        /// accuracy is text rather than a number, so any ratio or percentage must be parsed by
        /// whatever reads it.
        /// </summary>
        private string accuracy1;
        private uint gameId1;

        private uint score1;
        /// <summary>
        /// A raw uint; this class gives its values no meaning.
        /// </summary>
        private uint dir1;

        public uint userid
        {
            get { return userid1; }
            set { userid1 = value; }
        }

        public string typyname
        {
            get { return typyname1; }
            set { typyname1 = value; }
        }

        public string gamename
        {
            get { return gamename1; }
            set { gamename1 = value; }
        }

        public uint traintime
        {
            get { return traintime1; }
            set { traintime1 = value; }
        }

        public uint playtime
        {
            get { return playtime1; }
            set { playtime1 = value; }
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

        public string accuracy
        {
            get { return accuracy1; }
            set { accuracy1 = value; }
        }

        public uint score
        {
            get { return score1; }
            set { score1 = value; }
        }

        public uint dir
        {
            get { return dir1; }
            set { dir1 = value; }
        }

        public uint typeid
        {
            get { return typeid1; }
            set { typeid1 = value; }
        }

        public uint hasplaytime
        {
            get { return hasplaytime1; }
            set { hasplaytime1 = value; }
        }

        public uint gameId
        {
            get { return gameId1; }
            set { gameId1 = value; }
        }
    }
}
