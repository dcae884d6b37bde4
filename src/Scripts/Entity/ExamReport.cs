#region 模块信息
/*************************************************************************************
* 文 件 名: ExamReport.cs        
* 摘 要: 斜视检查报告类
* 当前版本: v1.1
*************************************************************************************/
#endregion  


namespace Scripts.Entity
{
    /// <summary>
    /// Small report header holding a check time, an id and a user name, each a plain get/set
    /// property over its field. There is no constructor, so the numbers start at 0 and username at
    /// null.
    /// </summary>
    public class ExamReport
    {
        /// <summary>
        /// 检查时间戳
        /// </summary>
        private uint checktime1;
        /// <summary>
        /// 医生Id
        /// </summary>
        private uint id1;
        /// <summary>
        /// Free text; neither length nor format is checked.
        /// </summary>
        private string username1;

        public uint checktime
        {
            get { return checktime1; }
            set { checktime1 = value; }
        }

        public uint id
        {
            get { return id1; }
            set { id1 = value; }
        }

        public string username
        {
            get { return username1; }
            set { username1 = value; }
        }
    }
}
