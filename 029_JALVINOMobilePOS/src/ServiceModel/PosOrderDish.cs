namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// Ordered dish line in the POS wire format. Flags are strings and prices are decimal, except
    /// suitAddPrice and int_discount, which are whole numbers.
    /// </summary>
    public class PosOrderDish
    {
        /// <summary>
        /// 主账单号
        /// </summary>
        public string ch_billno { get; set; }

        /// <summary>
        /// 台位号
        /// </summary>
        public string ch_tableno { get; set; }

        /// <summary>
        /// 菜式编码
        /// </summary>
        public string dishNo { get; set; }

        /// <summary>
        /// 菜式子类无用
        /// </summary>
        public string subClsNo { get; set; }

        /// <summary>
        /// 菜式规格
        /// </summary>
        public string dishSpec { get; set; }

        /// <summary>
        /// 赠送菜编码
        /// </summary>
        public string presentDishNo { get; set; }

        /// <summary>
        /// 赠送菜规格
        /// </summary>
        public string presentDishSpec { get; set; }

        /// <summary>
        /// 菜式数量
        /// </summary>
        public decimal dishQnty { get; set; }

        /// <summary>
        /// 菜式原始单价
        /// </summary>
        public decimal sourcePrice { get; set; }

        /// <summary>
        /// 菜式折扣金额
        /// </summary>
        public decimal disCountAmt { get; set; }

        /// <summary>
        /// 菜式销售单价 sourcePrice + addPrice
        /// </summary>
        public decimal salePrice { get; set; }

        /// <summary>
        /// 菜式加收金额（菜式价格调整金额）
        /// </summary>
        public decimal addPrice { get; set; }

        /// <summary>
        /// 是否为套菜元素
        /// </summary>
        public string suitFlag { get; set; }

        /// <summary>
        /// 套菜菜名称
        /// </summary>
        public string suitNo { get; set; }

        /// <summary>
        /// 套菜元素加收价格
        /// </summary>
        public int suitAddPrice { get; set; }

        /// <summary>
        /// 是否为锅底菜
        /// </summary>
        public string seatFlag { get; set; }

        /// <summary>
        /// 锅底菜菜编码
        /// </summary>
        public string seatDishNo { get; set; }

        /// <summary>
        /// 赠送菜标记
        /// </summary>
        public string presentFlag { get; set; }

        /// <summary>
        /// 赠送人编码
        /// </summary>
        public string presentOperId { get; set; }

        /// <summary>
        /// 是否暂减菜式 N--不暂减   Y--暂减
        /// </summary>
        public string suspendFlag { get; set; }

        /// <summary>
        /// 操作人编码
        /// </summary>
        public string operId { get; set; }

        /// <summary>
        /// 操作日期
        /// </summary>
        public string operDate { get; set; }

        /// <summary>
        /// 菜式名称（业务中无通变菜名称，返回编号）
        /// </summary>
        public string dishName { get; set; }

        /// <summary>
        /// 单位编码
        /// </summary>
        public string unitNo { get; set; }

        /// <summary>
        /// 单位名称（业务中无进销存，返回编号）
        /// </summary>
        public string unitName { get; set; }

        /// <summary>
        /// 是否时价菜式
        /// </summary>
        public string curFlag { get; set; }

        /// <summary>
        /// 是否数量可编辑菜式（菜式暴力编辑）
        /// </summary>
        public string editnumFlag { get; set; }

        /// <summary>
        /// 是否为套菜
        /// </summary>
        public string eatFlag { get; set; }

        /// <summary>
        /// 是否可拆分
        /// </summary>
        public string spellFlag { get; set; }

        /// <summary>
        /// 是否为双单位商品          
        /// </summary>
        public string doubleFlag { get; set; }

        /// <summary>
        /// 是否打折
        /// </summary>
        public string discountFlag { get; set; }

        /// <summary>
        /// '菜式状态：1---正常；2--等叫；3---起菜'
        /// </summary>
        public string dishState { get; set; }

        /// <summary>
        /// 是否接受改价 N--无改价    Y--改价 CY--当前改价 CN--之前改价
        /// </summary>
        public string isChangePrice { get; set; }

        /// <summary>
        /// 特价标识
        /// </summary>
        public string specPriceFlag { get; set; }

        /// <summary>
        /// 折扣百分比
        /// </summary>
        public int int_discount { get; set; }

    }
}
