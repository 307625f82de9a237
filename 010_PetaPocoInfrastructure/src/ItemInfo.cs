using PetaPoco.Framework.Data.PetaPoco;
using System;

namespace PetaPoco.Infrastructure
{
    /// <summary>
    /// 需要上传给客户端的菜品操作方式结果结果集信息
    /// </summary>
    [TableName("t_hq_dish_download")]
    [PrimaryKey("ch_branchno")]
    public class ItemOperationMethod
    {
        /// <summary>
        /// 商户编号
        /// </summary>
        public string shopid { get; set; }

        /// <summary>
        /// 菜品编号
        /// </summary>
        public string item_no { get; set; }

        /// <summary>
        /// 菜品名称
        /// </summary>
        public string item_name { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// 菜品操作方式编号
        /// </summary>
        public string ch_typeno { get; set; }

        /// <summary>
        /// 菜品操作方式名称
        /// </summary>
        public string ch_typename { get; set; }

        /// <summary>
        /// 限制口味苹果编号
        /// </summary>
        public string ch_memono { get; set; }

        /// <summary>
        /// 备注说明
        /// </summary>
        public string vch_memo { get; set; }

        /// <summary>
        /// 收取的费用
        /// </summary>
        public string num_price { get; set; }

        /// <summary>
        /// 手工编号规则
        /// </summary>
        public string ch_type { get; set; }

        /// <summary>
        /// Guid
        /// </summary>
        public string guid { get; set; }

        /// <summary>
        /// 对份额操作是否有效，【1-有效，0－无效】
        /// </summary>
        public string ch_qtyflag { get; set; }
    }

    /// <summary>
    /// 菜品特价信息
    /// </summary>
    public class ItemSpecialPrice
    {
        /// <summary>
        /// 菜品编号
        /// </summary>
        public string DishNo { get; set; }

        /// <summary>
        /// 菜品规格
        /// </summary>
        public string Spec { get; set; }

        /// <summary>
        /// 特惠价格
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }

        /// <summary>
        /// 星期天
        /// </summary>
        public string Sun { get; set; }

        /// <summary>
        /// 星期一
        /// </summary>
        public string Mon { get; set; }

        /// <summary>
        /// 星期二
        /// </summary>
        public string Tue { get; set; }

        /// <summary>
        /// 星期三
        /// </summary>
        public string Wed { get; set; }

        /// <summary>
        /// 星期四
        /// </summary>
        public string Thu { get; set; }

        /// <summary>
        /// 星期五
        /// </summary>
        public string Fri { get; set; }

        /// <summary>
        /// 星期六
        /// </summary>
        public string Sat { get; set; }

        /// <summary>
        /// 起始日期
        /// </summary>
        public DateTime BeginTime { get; set; }

        /// <summary>
        /// 截止日期
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// 0-不可用, 1-可用
        /// </summary>
        public bool Available { get; set; }

    }

    /// <summary>
    /// 返回分店菜品分类列表
    /// </summary>
    [TableName("t_hq_dish_download")]
    [PrimaryKey("ch_branchno")]
    public class ItemType
    {
        /// <summary>
        /// 商户编号
        /// </summary>
        public string shopid { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// 菜品分类编号
        /// </summary>
        public string type_no { get; set; }

        /// <summary>
        /// 菜品分类名称
        /// </summary>
        public string type_name { get; set; }

        /// <summary>
        /// 使用标志
        /// </summary>
        public string useflag { get; set; }

        /// <summary>
        /// 菜品排序标记
        /// </summary>
        public string intorder { get; set; }

    }

    /// <summary>
    /// 分店菜品可销售信息
    /// </summary>
    [TableName("t_hq_branch_info")]
    [PrimaryKey("ch_branchno")]
    public class ItemBranchInfo
    {

        /// <summary>
        /// 商户编号
        /// </summary>
        public string shopid { get; set; }

        /// <summary>
        /// 分店编号
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// 分店名称
        /// </summary>
        public string branch_name { get; set; }

        /// <summary>
        /// 动态停用标志
        /// </summary>
        public string stop_flag { get; set; }

        /// <summary>
        /// 分店地址
        /// </summary>
        public string branch_address { get; set; }

        /// <summary>
        /// 联系方式
        /// </summary>
        public string tel { get; set; }

    }

    /// <summary>
    /// 返回菜品信息
    /// </summary>
    [TableName("t_hq_dish_download")]
    [PrimaryKey("ch_branchno")]
    public class ItemInfo
    {

        /// <summary>
        /// 商户编号
        /// </summary>
        public string shopid { get; set; }

        /// <summary>
        /// 分店编号
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// 菜品编号
        /// </summary>
        public string item_no { get; set; }

        /// <summary>
        /// 菜品名称
        /// </summary>
        public string item_name { get; set; }

        /// <summary>
        /// 菜品分类编号
        /// </summary>
        public string typeno { get; set; }

        /// <summary>
        /// 菜品分类名称
        /// </summary>
        public string typename { get; set; }

        /// <summary>
        /// 菜品的份额单位
        /// </summary>
        [Column("unit")]
        public string item_unit { get; set; }

        /// <summary>
        /// 菜品的规格
        /// </summary>
        public string item_spec { get; set; }

        /// <summary>
        /// 单价
        /// </summary>
        public decimal item_price { get; set; }

        /// <summary>
        /// 外卖单价
        /// </summary>
        public decimal outprice { get; set; }

        /// <summary>
        /// 会员折扣单价
        /// </summary>
        public decimal item_mprice { get; set; }

        /// <summary>
        /// 是否是时价，1-是，0-否
        /// </summary>
        public string suitflag { get; set; }

        /// <summary>
        /// 套菜菜品ID
        /// </summary>
        public string ch_suitno { get; set; }

        /// <summary>
        /// 可以套餐的菜品个数
        /// </summary>
        public string int_suititem { get; set; }

        /// <summary>
        /// 每个菜品最大选择品数
        /// </summary>
        public string num_num { get; set; }
    }
}
