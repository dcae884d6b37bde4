/*
 * Plain data holder for one record with userid, converge, divide and creattime values. Each value
 * is a property over a private backing field, with no validation or other logic.
 */
using UnityEngine;

namespace Scripts.Entity
{
    public class BlendImprove
    {
        //用户ID
        private uint userid1;
        //训练次数
        private uint converge1;
        //眼睛类型
        private int divide1;
        //创建时间
        private uint creattime1;

        public uint userid
        {
            get
            {
                return userid1;
            }

            set
            {
                userid1 = value;
            }
        }

        public uint creattime
        {
            get
            {
                return creattime1;
            }

            set
            {
                creattime1 = value;
            }
        }

        public uint converge
        {
            get
            {
                return converge1;
            }

            set
            {
                converge1 = value;
            }
        }

        /// <summary>
        /// divide is the only signed property here; the other three are uint.
        /// </summary>
        public int divide
        {
            get
            {
                return divide1;
            }

            set
            {
                divide1 = value;
            }
        }
    }


}
