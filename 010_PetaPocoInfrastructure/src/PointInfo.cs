/*
 * Maps point exchange rows of t_hq_m_point, keyed by int_flowID, giving the exchanged item, the
 * time and the change in points.
 */
using PetaPoco.Framework.Data.PetaPoco;
using System;

namespace PetaPoco.Infrastructure
{
    /// <summary>
    /// 积分兑换项目信息
    /// </summary>
    [TableName("t_hq_m_point")]
    [PrimaryKey("int_flowID")]
    public class PointInfo
    {
        /// <summary>
        /// 积分兑换的项目
        /// </summary>
        [Column("TypeName")]
        public string des
        {
            get;
            set;
        }

        /// <summary>
        /// 操作时间
        /// </summary>
        [Column("Operdate")]
        public DateTime date
        {
            // Typed DateTime here, while MemberPoint reads the same Operdate column as a string.
            get;
            set;
        }

        /// <summary>
        /// 积分变化量
        /// </summary>
        [Column("Point")]
        public string point
        {
            // Held as text here, but MemberPoint reads the same Point column as a decimal.
            get;
            set;
        }

    }
}
