#region 模块信息
/*************************************************************************************
* 文 件 名: RankItem.cs        
* 摘 要: 游戏排行类
* 当前版本: v1.1
*************************************************************************************/
#endregion  


namespace Scripts.Entity
{
    /// <summary>
    /// One ranking row: a uint userid, a uint userscore and a display name, each a plain get/set
    /// over its field. There is no rank field in this class, and the score is unsigned, so it can
    /// never be negative.
    /// </summary>
    public class RankItem
    {
        
        private uint userid1;
        private uint userscore1;
        private string name1;

        public uint userid
        {
            get { return userid1; }
            set { userid1 = value; }
        }

        public uint userscore
        {
            get { return userscore1; }
            set { userscore1 = value; }
        }

        public string name
        {
            get { return name1; }
            set { name1 = value; }
        }
    }
}
