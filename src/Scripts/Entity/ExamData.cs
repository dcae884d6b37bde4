#region 模块信息
/*************************************************************************************
* 文 件 名: ExamData.cs        
* 摘 要: 检查数据类(斜视检查)
* 当前版本: v1.1
*************************************************************************************/
#endregion 

namespace Scripts.Entity
{
    /// <summary>
    /// Flattens one exam into a single object: a check time, personal details and per-eye results
    /// sit side by side as plain get/set properties. There is only the default constructor, so
    /// every uint and int starts at 0 and every string at null. There is no ToString override, so
    /// printing an instance gives only the type name.
    /// </summary>
    public class ExamData
    {
        /// <summary>
        /// A uint, so it cannot be negative and tops out at 4294967295. This class never converts
        /// it to a date.
        /// </summary>
        private uint checktime1;

        /// <summary>
        /// The personal fields, birthday and mobile number included, are kept as free text; no
        /// format is enforced.
        /// </summary>
        private string szName1;
        private string szSex1; 
        private string szBirthdayDate1; 
        private string szMobile1; 
        private string szAddress1; 
        /// <summary>
        /// Right-eye fields are declared before left-eye ones here, the reverse of ClinicInfo. Each
        /// property still maps to its own field, so the order does not affect reads and writes.
        /// </summary>
        private string redress_sight_righteye1; 
        private string redress_sight_lefteye1; 
        private string rquguang1; 
        private string rDc1; 
        private string rDs1; 
        private string lquguang1; 
        private string lDc1; 
        private string lDs1; 
        private uint rNorml1; 
        private uint lNorml1; 
        private string resion1; 
        /// <summary>
        /// resion is text and eyetypeid a uint; both are kept as given, with no lookup in this
        /// class.
        /// </summary>
        private uint eyetypeid1;
        private int simult1; //同时视分值
        /// <summary>
        /// Stored as raw text; nothing in this class parses it.
        /// </summary>
        private string horizontal1; //横向聚散范围,eg:24/-210,表示在24cm处正弱视镜为-2.00D，30cm处负弱视镜为-1.00D。
        private string vertical1; //纵向聚散范围
        private int divide1; //分离与抑制分值
        /// <summary>
        /// simult, divide, fucou and stere are all int here, while ClinicInfo holds fucou and stere
        /// as uint. Moving a value over from ClinicInfo needs an explicit cast, and a uint above
        /// 2147483647 does not fit in an int.
        /// </summary>
        private int fucou1; //融合功能偏号
        private int stere1; //立体视分值
        private string ucva_righteye1;
        private string ucva_lefteye1;
        /// <summary>
        /// Unlike the scores above, this field is uint, so copying it from ClinicInfo needs no
        /// cast.
        /// </summary>
        private uint nystagmus1; //眼震标志
        public uint checktime
        {
            get { return checktime1; }
            set { checktime1 = value; }
        }

        public string szName
        {
            get { return szName1; }
            set { szName1 = value; }
        }

        public string szSex
        {
            get { return szSex1; }
            set { szSex1 = value; }
        }

        public string szBirthdayDate
        {
            get { return szBirthdayDate1; }
            set { szBirthdayDate1 = value; }
        }

        public string szMobile
        {
            get { return szMobile1; }
            set { szMobile1 = value; }
        }

        public string szAddress
        {
            get { return szAddress1; }
            set { szAddress1 = value; }
        }

        public string redress_sight_righteye
        {
            get { return redress_sight_righteye1; }
            set { redress_sight_righteye1 = value; }
        }
        public string redress_sight_lefteye
        {
            get { return redress_sight_lefteye1; }
            set { redress_sight_lefteye1 = value; }
        }
        public string rquguang
        {
            get { return rquguang1; }
            set { rquguang1 = value; }
        }

        public string rDc
        {
            get { return rDc1; }
            set { rDc1 = value; }
        }

        public string rDs
        {
            get { return rDs1; }
            set { rDs1 = value; }
        }

        public string lquguang
        {
            get { return lquguang1; }
            set { lquguang1 = value; }
        }

        public string lDc
        {
            get { return lDc1; }
            set { lDc1 = value; }
        }

        public string lDs
        {
            get { return lDs1; }
            set { lDs1 = value; }
        }

        public uint rNorml
        {
            get { return rNorml1; }
            set { rNorml1 = value; }
        }


        public uint lNorml
        {
            get { return lNorml1; }
            set { lNorml1 = value; }
        }

        public string resion
        {
            get { return resion1; }
            set { resion1 = value; }
        }
        public uint eyetypeid
        {
            get { return eyetypeid1; }
            set { eyetypeid1 = value; }
        }
        public int simult
        {
            get { return simult1; }
            set { simult1 = value; }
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

        public string ucva_righteye
        {
            get { return ucva_righteye1; }
            set { ucva_righteye1 = value; }
        }

        public string ucva_lefteye
        {
            get { return ucva_lefteye1; }
            set { ucva_lefteye1 = value; }
        }

        public uint nystagmus
        {
            get { return nystagmus1; }
            set { nystagmus1 = value; }
        }
    }
}
