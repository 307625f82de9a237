/*
 * Maps one member's current-balance row in t_hq_m_curamount, keyed by member number, and keeps
 * both the book balance and the real balance as strings.
 */
using PetaPoco.Framework.Data.PetaPoco;

namespace PetaPoco.Infrastructure
{
    /// <summary>
    /// 返回会员余额信息
    /// </summary>
    [TableName("t_hq_m_curamount")]
    [PrimaryKey("vch_memberno")]
    public class MemberBalancecs
    {
        /// <summary>
        /// 会员编号
        /// </summary>
        [Column("vch_memberno")]
        public string MemberNo
        {
            get;
            set;
        }

        /// <summary>
        /// 账面余额
        /// </summary>
        [Column("vch_amount")]
        public string Amount
        {
            // Book and real balances come from separate columns, vch_amount and vch_realamount, so
            // parse both before comparing them.
            get;
            set;
        }
        /// <summary>
        /// 实际余额
        /// </summary>
        [Column("vch_realamount")]
        public string RealAmount
        {
            get;
            set;
        }

    }
}
