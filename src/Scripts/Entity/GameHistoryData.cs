#region 模块信息
/*************************************************************************************
* 文 件 名: GameHistoryData.cs        
* 摘 要: 游戏排行榜组件
* 当前版本: v1.1
*************************************************************************************/
#endregion  


namespace Scripts.Entity
{
    /// <summary>
    /// One leaderboard row of three ints: userid, rank and score. They are independent fields, so
    /// setting score never recalculates rank, and all three start at 0.
    /// </summary>
    public class GameHistoryData
    {
        private int userid1;
        /// <summary>
        /// Signed, unlike the uint fields of RankItem, so a negative value can be stored.
        /// </summary>
        private int rank1;
        private int score1;

        public int userid
        {
            get { return userid1; }
            set { userid1 = value; }
        }

        public int rank
        {
            get { return rank1; }
            set { rank1 = value; }
        }

        public int score
        {
            get { return score1; }
            set { score1 = value; }
        }
    }
}
