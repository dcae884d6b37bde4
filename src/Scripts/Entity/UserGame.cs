#region 模块信息
/*************************************************************************************
* 文 件 名: UserGame.cs        
* 摘 要: 游戏组件
* 当前版本: v1.1
*************************************************************************************/
#endregion 

namespace Scripts.Entity
{
    /// <summary>
    /// Describes one game entry for a user: uint gameid and typeid, a game name and a process name,
    /// a uint is_childgame switch, and two int times. Every property is a plain get/set without
    /// checks.
    /// </summary>
    public class UserGame
    {
        private uint gameid1;
        private uint typeid1;
        private string gamename1;
        private string szProcessName1;
        private uint is_childgame1;
        /// <summary>
        /// The two times are int while the ids are uint, so a negative time can be stored. Copying
        /// the uint playtime or traintime from GameInfo into them needs an explicit cast.
        /// </summary>
        private int mplaytime;
        private int mtraintime;

        public uint gameid
        {
            get { return gameid1; }
            set { gameid1 = value; }
        }

        public uint typeid
        {
            get { return typeid1; }
            set { typeid1 = value; }
        }

        public string gamename
        {
            get { return gamename1; }
            set { gamename1 = value; }
        }

        public string szProcessName
        {
            get { return szProcessName1; }
            set { szProcessName1 = value; }
        }

        public uint is_childgame
        {
            get { return is_childgame1; }
            set { is_childgame1 = value; }
        }

        public int playtime
        {
            get { return mplaytime; }
            set { mplaytime = value; }
        }

        public int traintime
        {
            get { return mtraintime; }
            set { mtraintime = value; }
        }


    }
}
