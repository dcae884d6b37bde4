#region 模块信息
/*************************************************************************************
* 文 件 名: CheckData.cs        
* 摘 要: 检查数据类(斜视检查)
* 当前版本: v1.1
*************************************************************************************/
#endregion  


namespace Scripts.Entity
{
    /// <summary>
    /// Holds one set of check scores for a user. It is filled either through the nine-argument
    /// constructor or property by property. Every property passes straight through to its backing
    /// field without checks, so any int or string, null included, is stored as given.
    /// </summary>
    public class CheckData
    {
        private uint userid1;
        private int simult1; //同时视分值
        private int divide1; //分离与抑制分值
        private int fucou1; //融合功能偏号
        private int stere1; //立体视差
        /// <summary>
        /// Kept as raw text: nothing in this class splits or parses it, and nothing here derives
        /// RealyHorizontal from it.
        /// </summary>
        private string horizontal1; //横向聚散范围,eg:24/-210,表示在24cm处正弱视镜为-2.00D，30cm处负弱视镜为-1.00D。
        private string vertical1; //纵向聚散范围
        private string lefteyedegree1; //左眼全眼镜眼度
        private string righteyedegree1;

        /// <summary>
        /// Neither constructor sets this field, so it stays 0f until RealyHorizontal is assigned.
        /// The same holds for realyVertical and RealyVertical.
        /// </summary>
        private float realyHorizontal; //新横向平均聚散范围
        private float realyVertical; //新纵向平均聚散范围

        /// <summary>
        /// Leaves the int fields and the two floats at 0 and every string at null.
        /// </summary>
        public CheckData()
        {
        }

        /// <summary>
        /// Copies each argument into the field with the same name plus a trailing 1. No argument is
        /// checked, so a null string or a negative score goes straight in.
        /// </summary>
        public CheckData(uint userid1,
            int simult1,
            int divide1,
            int fucou1,
            int stere1,
            string horizontal1,
            string vertical1,
            string lefteyedegree1,
            string righteyedegree1)
        {
            this.userid1 = userid1;
            this.simult1 = simult1;
            this.divide1 = divide1;
            this.fucou1 = fucou1;
            this.stere1 = stere1;
            this.horizontal1 = horizontal1;
            this.vertical1 = vertical1;
            this.lefteyedegree1 = lefteyedegree1;
            this.righteyedegree1 = righteyedegree1;
        }

        public uint userid
        {
            get { return userid1; }
            set { userid1 = value; }
        }

        public int simult
        {
            get { return simult1; }
            set { simult1 = value; }
        }

        public int divide
        {
            get { return divide1; }
            set { divide1 = value; }
        }

        public int fucou
        {
            get { return fucou1; }
            set { fucou1 = value; }
        }

        public int stere
        {
            get { return stere1; }
            set { stere1 = value; }
        }

        public string horizontal
        {
            get { return horizontal1; }
            set { horizontal1 = value; }
        }

        public string vertical
        {
            get { return vertical1; }
            set { vertical1 = value; }
        }
        public float RealyHorizontal
        {
            get { return realyHorizontal; }
            set { realyHorizontal = value; }
        }

        public float RealyVertical
        {
            get { return realyVertical; }
            set { realyVertical = value; }
        }

        public string lefteyedegree
        {
            get { return lefteyedegree1; }
            set { lefteyedegree1 = value; }
        }

        public string righteyedegree
        {
            get { return righteyedegree1; }
            set { righteyedegree1 = value; }
        }

        /// <summary>
        /// Builds one line of name：value pairs joined by commas, with a full-width colon after each
        /// name. For userid 7, simult 3 and everything else unset, it starts
        /// userid：7,simult：3,divide：0, and a null string prints as nothing after its colon.
        /// RealyHorizontal and RealyVertical are not part of the output.
        /// </summary>
        public override string ToString()
        {
            return string.Format("userid：{0}", userid) + string.Format(",simult：{0}", simult) + string.Format(",divide：{0}", divide)
                + string.Format(",fucou：{0}", fucou) + string.Format(",stere：{0}", stere) + string.Format(",horizontal：{0}", horizontal)
                + string.Format(",vertical：{0}", vertical) + string.Format(",lefteyedegree：{0}", lefteyedegree) + string.Format(",righteyedegree：{0}", righteyedegree);
        }
    }
}
