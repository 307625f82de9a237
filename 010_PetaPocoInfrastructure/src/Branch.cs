/*
 * Two PetaPoco mappings of the same branch table t_hq_branch_info, keyed by ch_branchno. Branch
 * carries only the branch number, company name and address. BranchInfo adds the phone column and
 * three result-only fields: icon, business hours and images.
 */
using PetaPoco.Framework.Data.PetaPoco;

namespace PetaPoco.Infrastructure
{
    /// <summary>
    /// TableName and PrimaryKey tell PetaPoco which table and key column to use when it builds
    /// inserts, updates, deletes and single-row lookups for this class.
    /// </summary>
    [TableName("t_hq_branch_info")]
    [PrimaryKey("ch_branchno")]
    public class Branch
    {
        [Column("ch_branchno")]
        public string id { get; set; }

        [Column("vch_company")]
        public string name { get; set; }

        [Column("vch_address")]
        public string address { get; set; }

    }

    /// <summary>
    /// 返回分店信息
    /// </summary>
    [TableName("t_hq_branch_info")]
    [PrimaryKey("ch_branchno")]
    public class BranchInfo
    {
        /// <summary>
        /// 分店编号
        /// </summary>
        [Column("ch_branchno")]
        public string id { get; set; }

        /// <summary>
        /// 分店名称
        /// </summary>
        [Column("vch_company")]
        public string name { get; set; }

        /// <summary>
        /// 分店地址
        /// </summary>
        [Column("vch_address")]
        public string address { get; set; }

        /// <summary>
        /// 分店客服电话
        /// </summary>
        [Column("vch_tel")]
        public string phone { get; set; }

        /// <summary>
        /// ResultColumn with no name: PetaPoco fills it from a query column that matches the
        /// property name and leaves it out of inserts and updates.
        /// </summary>
        [ResultColumn]
        public string ico { get; set; }

        /// <summary>
        /// 营业时间
        /// </summary>
        [ResultColumn]
        public string businessHours { get; set; }

        /// <summary>
        /// 分店图片，可未空
        /// </summary>
        [ResultColumn]
        public string[] images { get; set; }
    }
}
