using System;
using System.Collections.Generic;

namespace EVMETOR.Food.ThirdAPI.Middleware.Model.Business
{
    /// <summary>
    /// 订单确认提交入参之菜品信息
    /// </summary>
    public class ThirdConfirmOrderDishModel
    {
        /// <summary>
        /// 账单流水号
        /// </summary>
        public string billno { get; set; }

        /// <summary>
        /// 餐台编码
        /// </summary>
        public string tableno { get; set; }

        /// <summary>
        /// 流水ID
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 菜品编码
        /// </summary>
        public string dishno { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string spec { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal num { get; set; }

        /// <summary>
        /// 售价
        /// </summary>
        public decimal price { get; set; }

        /// <summary>
        /// 原价
        /// </summary>
        public decimal price_org { get; set; }

        /// <summary>
        /// 本次变价金额
        /// </summary>
        public decimal amt_change { get; set; }

        /// <summary>
        /// 加价金额
        /// </summary>
        public decimal amt_add { get; set; }

        /// <summary>
        /// 是否变价
        /// </summary>
        public string change_dish { get; set; }

        /// <summary>
        /// 套菜标记
        /// </summary>
        public string suitflag { get; set; }

        /// <summary>
        /// 套菜编码
        /// </summary>
        public string suitno { get; set; }

        /// <summary>
        /// 赠送标记
        /// </summary>
        public string seatflag { get; set; }

        /// <summary>
        /// 厨打标记
        /// </summary>
        public string dishflag { get; set; }

        /// <summary>
        /// 是否称重
        /// </summary>
        public string weigh { get; set; }

        /// <summary>
        /// 操作日期
        /// </summary>
        public DateTime operdate { get; set; }

        /// <summary>
        /// 菜品折扣
        /// </summary>
        public int discount { get; set; }

        /// <summary>
        /// 特价
        /// </summary>
        public string special { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string vch_print_memo { get; set; }

        /// <summary>
        /// 打印券
        /// </summary>
        public string dytickets { get; set; }

        /// <summary>
        /// 不参加押金
        /// </summary>
        public string waterfree { get; set; }

        /// <summary>
        /// 美团验劵码
        /// </summary>
        public string meituancode { get; set; }

        /// <summary>
        /// 菜品备注信息
        /// </summary>
        public List<ThirdConfirmOrderDishMemoModel> memo_lst { get; set; }
    }
}
