#region 模块信息
/*************************************************************************************
* 文 时间 : 2017.07.25     
* 描述 : 就诊记录类  
*************************************************************************************/
#endregion  


namespace Scripts.Entity
{
    /// <summary>
    /// Carries one visit record for a user and a doctor as plain get/set properties over private
    /// fields. Nothing is validated or converted: the string fields keep whatever text is assigned,
    /// null included, and the uint fields hold anything from 0 to 4294967295.
    /// </summary>
    public class ClinicInfo
    {
        private uint userid1;
        private uint doctorid1;
        /// <summary>
        /// The left and right values live in separate fields with no link between them, so setting
        /// one eye never touches the other.
        /// </summary>
        private string redress_sight_lefteye1; 
        private string redress_sight_righteye1; 
        private string lquguang1; 
        private string lDc1; 
        private string lDs1; 
        private string rquguang1; 
        private string rDc1; 
        private string rDs1; 
        /// <summary>
        /// lNorml and rNorml are uint while most other per-eye values are strings, so these two
        /// cannot hold text or a minus sign.
        /// </summary>
        private uint lNorml1; 
        private uint rNorml1; 
        private string resion1; 
        /// <summary>
        /// Only a number here; nothing in this class maps it to any other record.
        /// </summary>
        private uint eyetypeid1;
        private uint tongshishi1;//同视时值
        private uint ronghe1;//右融合功能
        private uint lciji1;//左立体视差
        private uint rciji1;
        private int simult1; //同时视分值
        /// <summary>
        /// Stored unparsed; no property in this class reads numbers out of the text.
        /// </summary>
        private string horizontal1; //横向聚散范围,eg:24/-210,表示在24cm处正弱视镜为-2.00D，30cm处负弱视镜为-1.00D。
        private string vertical1; //纵向聚散范围
        private int divide1; //分离与抑制分值
        /// <summary>
        /// Signedness is mixed here: simult and divide are int, while fucou and stere are uint,
        /// unlike the int fields of the same names in CheckData and ExamData. Copying between these
        /// classes needs an explicit cast, and an unchecked cast of -1 to uint gives 4294967295.
        /// </summary>
        private uint fucou1; //融合功能偏号
        private uint stere1; //立体视分值
        private string ucva_righteye1;
        private string ucva_lefteye1;
        /// <summary>
        /// A uint field; this class gives 0 and non-zero values no meaning of its own.
        /// </summary>
        private uint nystagmus1; //眼震标志

        public uint userid
        {
            get { return userid1; }
            set { userid1 = value; }
        }

        public uint doctorid
        {
            get { return doctorid1; }
            set { doctorid1 = value; }
        }

        public string redress_sight_lefteye
        {
            get { return redress_sight_lefteye1; }
            set { redress_sight_lefteye1 = value; }
        }

        public string redress_sight_righteye
        {
            get { return redress_sight_righteye1; }
            set { redress_sight_righteye1 = value; }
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

        public uint lNorml
        {
            get { return lNorml1; }
            set { lNorml1 = value; }
        }

        public uint rNorml
        {
            get { return rNorml1; }
            set { rNorml1 = value; }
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
        public uint tongshishi
        {
            get { return tongshishi1; }
            set { tongshishi1 = value; }
        }

        public uint ronghe
        {
            get { return ronghe1; }
            set { ronghe1 = value; }
        }

        public uint lciji
        {
            get { return lciji1; }
            set { lciji1 = value; }
        }

        public uint rciji
        {
            get { return rciji1; }
            set { rciji1 = value; }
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

        public uint fucou
        {
            get { return fucou1; }
            set { fucou1 = value; }
        }

        public uint stere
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
        /// <summary>
        /// Concatenates name:value pairs separated by a comma and a space, using an ASCII colon. A
        /// null string concatenates as empty text, so an unset lDc shows as "lDc:" with nothing
        /// after it. With userid 5 and doctorid 2 the line starts userid:5, doctorid:2. Only part
        /// of the record is printed: tongshishi, ronghe, lciji, rciji, simult, horizontal,
        /// vertical, divide, fucou and stere are left out.
        /// </summary>
        public override string ToString()
        {
            return "userid:" + userid + ", doctorid:" + doctorid + ", redress_sight_lefteye:" + redress_sight_lefteye + ", redress_sight_righteye:" + redress_sight_righteye + ", lquguang:" + lquguang + ", lDc:" + lDc + ", lDs:" + lDs + ", rquguang:" + rquguang + ", rDc:" + rDc + ", rDs:" + rDs + ", lNorml:" + lNorml + ", rNorml:" + rNorml + ", resion:" + resion + ", eyetypeid:" +eyetypeid + ", ucva_righteye:" + ucva_righteye + ", ucva_lefteye:" + ucva_lefteye + ", nystagmus:" + nystagmus;
        }
    }
}
