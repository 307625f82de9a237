/*
 * Maps deposit log rows of t_hq_m_deposit, the same table MemberDeposit maps, and reads the book
 * deposit and the real amount as strings.
 */
using PetaPoco.Framework.Data.PetaPoco;

namespace PetaPoco.Infrastructure
{
    /// <summary>
    /// 储值明细列表
    /// </summary>
    [TableName("t_hq_m_deposit")]
    [PrimaryKey("int_flowID")]
    public class MemberDepositLog
    {
        /// <summary>
        /// 账面储值
        /// </summary>
        [Column("num_deposit")]
        public string num_deposit
        {
            get;
            set;
        }

        /// <summary>
        /// 实充储值
        /// </summary>
        [Column("num_realamount")]
        public string num_realamount
        {
            // Reads the same column that MemberDeposit.recharge reads.
            get;
            set;
        }
    }
}
