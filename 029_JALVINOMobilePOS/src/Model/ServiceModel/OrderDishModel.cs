/*
 * Models one ordered dish line of a bill: flags held as 'Y'/'N' or code strings, quantities,
 * prices, and nested make-method memos, logs and set-meal details. Amounts are worked out on each
 * read rather than stored. NumPriceAdd totals the memo surcharges and adjustments. SumAmount and
 * TotalAmount apply the remaining quantity and the IntDiscount percentage to the unit price plus
 * NumPriceAdd. CalcuateDiscount works out the share taken off from the original price. The
 * constructor seeds the defaults these sums rely on, and DeepClone copies the whole line through a
 * JSON round trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using EVMETOR.Core;
using JALVINO.MobilePOS.ServiceModel;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    [Serializable]
    public partial class OrderDishModel
    {
        /// <summary>
        /// 暂时用不到，给wpf端赋值为自动递增的1，2，3...用于同一张台不能点相同的菜
        /// </summary>
        public virtual long IntFlowID { get; set; }

        /// <summary>
        /// 订单号
        /// </summary>
        public virtual string ChBillno { get; set; }
        /// <summary>
        /// 台位编号
        /// </summary>
        public virtual string ChTableno { get; set; }

        /// <summary>
        /// 菜品内码(自动编号)
        /// </summary>
        public virtual int IntId { get; set; }

        /// <summary>
        /// 菜品编号
        /// </summary>
        public virtual string ChDishno { get; set; }

        /// <summary>
        /// 菜品名称
        /// </summary>
        public virtual string ChDishName
        {
            // The name lives on the attached Dish, not on this line. With no Dish the getter
            // yields an empty string and the setter drops the value, so Dish has to be set before
            // the name can be read or changed.
            get
            {
                if (Dish != null)
                    return Dish.VchDishname;
                else return "";
            }
            set 
            {
                if (Dish != null)
                    Dish.VchDishname = value;
            }
        }
        /// <summary>
        /// 菜品规格
        /// </summary>
        public virtual string VchSpec { get; set; }

        /// <summary>
        /// 原菜品规格
        /// </summary>
        public virtual string VchSpecOrg { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public virtual decimal NumNum { get; set; }
        /// <summary>
        /// 已完成数量
        /// </summary>
        public virtual decimal NumNumComplete { get; set; }

        /// <summary>
        /// 退菜数量
        /// </summary>
        public virtual decimal NumBack { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public virtual decimal NumPrice { get; set; }

        /// <summary>
        /// 特价
        /// </summary>
        public decimal NumMPrice { get; set; }

        /// <summary>
        /// 原价
        /// </summary>
        public virtual decimal NumPriceOrg { get; set; }

        /// <summary>
        /// 菜品做法的加价
        /// </summary>
        public virtual decimal NumPriceAdd
        {
            // This is a total for the line, not a per-unit value. Each memo adds its remaining
            // quantity (NumNum - NumBack) times its surcharge; then the set-meal surcharge is
            // added, the allowance taken off and ImBalance added. Example: one memo with NumNum 2,
            // NumBack 0, NumPriceAdd 3 gives 6, and with NumPriceAddSuit 4, NumAllowance 1,
            // ImBalance 0 the result is 9. A null Memo counts as 0.
            get
            {
                return (Memo == null ? 0 : Memo.Sum(m => (m.NumNum - m.NumBack) * m.NumPriceAdd)) + NumPriceAddSuit - NumAllowance + ImBalance;
            }
            // The setter stores nothing, so the value always comes from the getter, and assigning
            // it, including during JSON deserialization in DeepClone, has no effect.
            set
            {
            }
        }

        /// <summary>
        /// 不平账
        /// </summary>
        public virtual decimal ImBalance { get; set; }

        /// <summary>
        /// 菜品享受折扣
        /// </summary>
        public virtual int IntDiscount { get; set; }
        /// <summary>
        /// 享受折扣的金额
        /// </summary>
        public decimal DiscountAmt { get; set; }

        /// <summary>
        /// 会员号
        /// </summary>
        public virtual string VchMemberno { get; set; }

        /// <summary>
        /// 咨询菜
        /// </summary>
        public virtual string ChConsult { get; set; }

        /// <summary>
        /// 原始咨询菜
        /// 主要用于ResetOrder判断
        /// </summary>
        public virtual string ChConsultOrg { get; set; }
        /// <summary>
        /// 套菜
        /// </summary>
        public virtual string ChSuitflag { get; set; }

        /// <summary>
        /// 套菜套号
        /// </summary>
        public virtual string ChSuitno { get; set; }

        /// <summary>
        /// 时价
        /// </summary>
        public virtual string ChSpecialflag { get; set; }

        /// <summary>
        /// 原时价
        /// 主要用于ResetOrder判断
        /// </summary>
        public virtual string ChSpecialflagOrg { get; set; }

        /// <summary>
        /// 优惠菜
        /// </summary>
        public virtual string ChFaviurable { get; set; }

        /// <summary>
        /// 赠送
        /// </summary>
        public virtual string ChPresentflag { get; set; }

        /// <summary>
        /// 挂单
        /// </summary>
        public virtual string ChHungflag { get; set; }

        /// <summary>
        /// 点菜员
        /// </summary>
        public virtual string VchOperID { get; set; }

        /// <summary>
        /// 点菜时间
        /// </summary>
        public virtual DateTime DtOperdate { get; set; }

        /// <summary>
        /// 计算机名
        /// </summary>
        public virtual string VchComputer { get; set; }

        /// <summary>
        /// 账单号
        /// </summary>
        public virtual string ChPayno { get; set; }

        ///<summary>
        ///外设编号(程序中暂不使用)
        /// </summary>
        public virtual string WirlessNo { get; set; }

        /// <summary>
        /// 原始特色菜
        /// </summary>
        public virtual string VchOrspe { get; set; }

        /// <summary>
        /// 原始菜号
        ///  主要用于ResetOrder判断
        /// </summary>
        public virtual string ChOrdishno { get; set; }

        /// <summary>
        /// 原始菜规格
        /// </summary>
        public virtual string VchOrdishSpec { get; set; }

        /// <summary>
        /// 保存标志 默认:'0',保存：'1', 该保存标志是指菜品有做法信息时点右侧菜品按钮弹出做法页面进行维护做法信息后进行保存操作
        /// </summary>
        public virtual string ChSaveflag { get; set; }

        /// <summary>
        /// 末品已结标志 (菜品退菜时标示其是否为已结菜品)
        /// </summary>
        public virtual string ChAlreadypay { get; set; }

        /// <summary>
        /// 母行号
        /// </summary>
        public virtual int? ParentFlowid { get; set; }

        /// <summary>
        /// 菜品的打印标志 N(未打印),Y(已打印)
        /// </summary>
        public virtual string ChUpflag { get; set; }

        /// <summary>
        /// 套菜的自动编号
        /// </summary>
        public virtual int? IntSuititem { get; set; }

        /// <summary>
        /// 套菜加价
        /// </summary>
        public virtual decimal NumPriceAddSuit { get; set; }

        /// <summary>
        /// 套菜加价暂时为单个套菜
        /// </summary>
        public virtual decimal NumPerPriceAddSuit { get; set; }

        /// <summary>
        /// 菜品类型(来自于dishunit)
        /// </summary>
        public virtual string ChDishflag { get; set; }

        /// <summary>
        /// 菜品打印区域
        /// </summary>
        public virtual string VchTablePrint { get; set; }

        /// <summary>
        /// 菜品加急
        /// </summary>
        public virtual string ChHand { get; set; }

        /// <summary>
        /// 菜品状态 0退菜 1正常,默认：1
        /// </summary>
        public virtual string ChOrderstate { get; set; }

        /// <summary>
        /// 点菜日期，主要用于日结和估清
        /// </summary>
        public virtual DateTime? DtOrderdate { get; set; }

        /// <summary>
        /// 做法的查询账单文本
        /// </summary>
        public virtual string VchChktext { get; set; }

        /// <summary>
        /// 点菜金额
        /// </summary>
        public virtual decimal NumAmount { get; set; }

        /// <summary>
        /// 特价菜报表使用。原来系统中是异价菜字段Y时为换价菜、M时为特价菜，而报表要求所有菜品都需统计为特价金额
        /// </summary>
        public virtual string ChSpecialflagM { get; set; }

        /// <summary>
        /// 会员折扣使用标志
        /// </summary>
        public virtual string ChMcountflag { get; set; }

        /// <summary>
        /// 会员折扣
        /// </summary>
        public virtual decimal NumMcount { get; set; }

        /// <summary>
        /// 划单使用标志
        /// </summary>
        public virtual string ChAllowanceflag { get; set; }

        /// <summary>
        /// 划单人
        /// </summary>
        public virtual string ChAllowanceno { get; set; }

        /// <summary>
        /// 划单金额
        /// </summary>
        public virtual decimal NumAllowance { get; set; }

        /// <summary>
        /// 老菜品内码。主要是并台时使用
        /// </summary>
        public virtual int IntOldid { get; set; }

        /// <summary>
        /// 菜品煎价调整金额，数值上大于零说明是加价，小于零说明是减价
        /// </summary>
        public virtual decimal NumChangamt { get; set; }

        /// <summary>
        /// 做法均摊前的价格
        /// </summary>
        public virtual decimal? NumPriceOrg1 { get; set; }

        /// <summary>
        /// 退菜、赠菜授权码(登录人的工号)
        /// </summary>
        public virtual string vch_impower { get; set; }

        /// <summary>
        /// 退菜、赠菜原因(登录人的工号)
        /// </summary>
        public virtual string vch_reason { get; set; }

        /// <summary>
        /// 菜品分单标识
        /// </summary>
        public virtual string ChPageflag { get; set; }

        /// <summary>
        /// Set in the constructor from SequentialGUID on a fresh Guid, so each new line gets its
        /// own identifier, while DeepClone carries the source value into the copy.
        /// </summary>
        public virtual Guid UUID { get; set; }
        public virtual string PosNo { get; set; }

        public virtual string bak_ChDishflag
        { get; set; }

        public virtual string bak_ChAllowanceflag
        { get; set; }

        public string WeighingFlag { get; set; }

        public virtual string disfav
        {
            get;
            set;
        }

        public virtual string kz_flowid
        {
            get;
            set;
        }

        /// <summary>
        /// Seeds the defaults the computed members depend on. IntDiscount 100 makes the factor
        /// IntDiscount * 0.01 equal 1 in SumAmount and TotalAmount, and makes (100 - IntDiscount) *
        /// 0.01 equal 0 in CalcuateDiscount. The flag fields start at 'N', '0' or '1', so IfSuit,
        /// IfPresent, IfSpecial and IfAllowance all read false on a new line.
        /// </summary>
        public OrderDishModel()
        {
            this.UUID = Guid.NewGuid().SequentialGUID();
            this.ChDishflag = "N";
            this.ChOrderstate = "1";
            this.ChSpecialflag = "N";
            this.ChSpecialflagM = "N";
            this.ChMcountflag = "N";
            this.NumMcount = 0;
            this.ChAllowanceflag = "N";
            this.NumChangamt = 0;
            this.IntDiscount = 100;
            this.ChAlreadypay = "N";
            this.ChSaveflag = "0";
            this.ChConsult = "0";
            this.ImBalance = 0;
            this.BakSpecFlag = "N";
            this.ChPresentflag = "N";
            this.NumMPrice = 0;
            this.NumOrgChangePrice = 0;
            this.ChKitchenPrintFlag = "0";
            this.SumAmountBeforeDiscount = 0;
            this.WeighingFlag = "N";

            this.ChFaviurable = "N";
            this.ChSuitflag = "N";
            // An empty list rather than null, so the memo sums find nothing to add and
            // FlashOrderDishMemoIntId, which reads Memo.Count without a null check, can run on a
            // new line.
            this.Memo = new List<OrderDishMemoModel>();
            this.LscSeriesNo = "";
            this.VchSpec = "";
            this.disfav = "1";
            this.IsNeedClearMemberYH = false;
        }

        /// <summary>
        /// 计算折扣
        /// </summary>
        /// <returns></returns>
        public decimal CalcuateDiscount()
        {
            // Returns the whole amount IntDiscount takes off this line, memos included, but leaves
            // in DiscountAmt only the dish part, without the memo share.
            decimal memoAmt = 0;
            DiscountAmt = 0;
            // A set-meal line, as judged by the IsTrue check on ChSuitflag, discounts only its
            // NumPriceAddSuit and leaves the dish price out.
            if (ChSuitflag.IsTrue())//套菜
            {
                DiscountAmt = (NumPriceAddSuit) * (100 - IntDiscount) * 0.01M;
            }
            else
            {
                // Uses NumPriceOrg, where SumAmount uses NumPrice, and leaves out the NumAllowance
                // and ImBalance that NumPriceAdd includes. Example: NumNum 2, NumBack 0,
                // NumPriceOrg 50, NumPriceAddSuit 0, IntDiscount 80 gives (100 + 0) × 20 × 0.01 =
                // 20.
                DiscountAmt = ((NumNum - NumBack) * NumPriceOrg
                    + NumPriceAddSuit) * (100 - IntDiscount) * 0.01M;
            }
            // Memo surcharges are discounted at the same rate on their remaining quantity. One
            // memo with NumNum 2, NumBack 0, NumPriceAdd 3 adds 6 × 0.2 = 1.2, so the example
            // returns 21.2 while DiscountAmt stays 20. A null or empty Memo adds nothing.
            if (Memo != null && Memo.Count > 0)
            {
                memoAmt = Memo.Sum(x => (x.NumNum - x.NumBack) * x.NumPriceAdd) * (100 - IntDiscount) * 0.01M;
            }
            return DiscountAmt + memoAmt;
        }

        public OrderDishModel DeepClone()
        {
            // Copies by writing the line to JSON and reading it back with Newtonsoft.Json, so the
            // nested Dish, Memo, Logs and other lists come back as new objects. Json.NET runs the
            // parameterless constructor first and then overwrites its values with the serialized
            // ones, so the copy keeps the source UUID. Computed members such as NumPriceAdd and
            // SumAmount are written out, but their empty setters ignore them on read and they
            // recompute from the copied fields.
            string json = JsonConvert.SerializeObject(this);
            return JsonConvert.DeserializeObject<OrderDishModel>(json);
        }

        public DishModel Dish { get; set; }

        public VipDishTicketModel VipDishTicket { get; set; }

        public decimal VipDishTicketYHAmount { get; set; }

        public List<VipDishTicketModel> VipDishTicketList { get; set; }

        public DishSpecModel SelectedSpec { get; set; }

        /// <summary>
        /// 菜品做法信息
        /// </summary>
        public IList<OrderDishMemoModel> Memo { get; set; }
        /// <summary>
        /// 菜品备注信息，主要wpf点菜使用
        /// </summary>
        public string DishMemo { get; set; }

        /// <summary>
        /// 日流水号
        /// </summary>
        public string DaySeq { get; set; }

        public void FlashOrderDishMemoIntId()
        {
            // Copies this line's IntId into every memo so each memo points at its dish. Call it
            // after IntId is assigned or changed. Memo must not be null, since the loop reads
            // Memo.Count directly.
            for (int i = 0; i < this.Memo.Count; i++)
            {
                this.Memo[i].IntId = IntId;
            }
        }

        /// <summary>
        /// 菜品修改记录，主要用于退菜申请，改量，改价申请等。
        /// </summary>
        public IList<OrderDishLogModel> Logs { get; set; }

        /// <summary>
        /// 套菜主档流水
        /// </summary>
        public int SuitMainId { get; set; }

        /// <summary>
        /// 套菜明细
        /// </summary>
        public IList<DishSuitSetModel> SuitDetails { get; set; }

        /// <summary>
        /// 套菜打包标记
        /// </summary>
        public int PackMark { get; set; }

        /// <summary>
        /// 是否是套菜主菜
        /// </summary>
        public bool IfSuit
        {
            // Exact, case-sensitive match on 'Y', so null or 'y' reads false. The empty setter
            // lets serializers assign it without effect.
            get { return "Y".Equals(ChSuitflag); }
            set { }
        }

        /// <summary>
        /// 是否赠送
        /// </summary>
        public bool IfPresent
        {
            // Unlike IfSuit, this ignores case, so 'y' also counts as presented.
            get { return "Y".Equals(ChPresentflag, StringComparison.CurrentCultureIgnoreCase); }
            set { }
        }

        /// <summary>
        /// 是否时价菜
        /// </summary>
        public bool IfSpecial
        {
            // True when either price-flag field is 'Y', so a line marked only in ChSpecialflagM
            // still counts.
            get { return "Y".Equals(ChSpecialflag) || "Y".Equals(ChSpecialflagM); }
            set { }
        }

        /// <summary>
        /// 是否划单
        /// </summary>
        public bool IfAllowance
        {
            // Needs ChAllowanceflag 'Y' and ChConsult other than 'Y'. With the constructor's
            // ChConsult of '0', only the allowance flag decides.
            get { return "Y".Equals(ChAllowanceflag) && !"Y".Equals(ChConsult); }
            set { }
        }

        /// <summary>
        /// 是否会员价
        /// </summary>
        public bool IfMemberPrice { get; set; }

        /// <summary>
        /// 暂时无用
        /// </summary>
        public string BakSpecFlag { get; set; }

        /// <summary>
        /// 无用
        /// </summary>
        public string ProjectName { get; set; }
        /// <summary>
        /// 调价前原始价格
        /// </summary>
        public decimal NumOrgChangePrice { get; set; }
        /// <summary>
        /// 菜品总价
        /// </summary>
        public decimal SumAmount
        {
            get
            {
                // Remaining quantity times unit price, plus the line's NumPriceAdd total, scaled
                // by IntDiscount percent. Example: NumNum 3, NumBack 1, NumPrice 20, NumPriceAdd
                // 5, IntDiscount 90 gives (2 × 20 + 5) × 0.9 = 40.5. ChPresentflag is not checked
                // here, unlike in TotalAmount.
                return ((NumNum - NumBack) * NumPrice + NumPriceAdd) * IntDiscount * 0.01M;
            }
            set { }
        }
        /// <summary>
        /// 统计菜品打折前的总额
        /// </summary>
        /// <returns></returns>
        public decimal SumAmountBeforeDiscount
        {
            get
            {
                // The same sum as SumAmount without the IntDiscount factor, so the example above
                // yields 45.
                return ((NumNum - NumBack) * NumPrice + NumPriceAdd);
            }
            set
            {
            }
        }

        /// <summary>
        /// 计算总价，按照原价计算的总价
        /// </summary>
        public decimal TotalAmount
        {
            get
            {
                // The same figure as SumAmount, except that a presented line gives 0. The test
                // needs ChPresentflag to be exactly 'Y', so it is case-sensitive, unlike
                // IfPresent.
                return ChPresentflag == "Y" ? 0 : ((NumNum - NumBack) * NumPrice + NumPriceAdd) * IntDiscount * 0.01M;
            }
        }


        /// <summary>
        /// 所属台次
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// 估清标记
        /// </summary>
        public string ChKitchenPrintFlag { get; set; }

        public string DishTicketNo
        {
            get;
            set;
        }

        public string DishfavNo
        {
            get;
            set;
        }

        public int Ticket_int_id { get; set; }

        public bool IsNewAddFlag { get; set; }

        /// <summary>
        /// Two-line display text with two decimals each: NumNum 2 and NumPrice 18.5 give '2.00', a
        /// line break, then '￥18.50'.
        /// </summary>
        public string NumAndPrice { get { return NumNum.ToString("0.00") + "\r\n￥" + NumPrice.ToString("0.00"); } }

        public string DishNoAndSpec
        {
            get
            {
                // Trims the dish number and appends the trimmed spec in brackets, so ' A01 ' with
                // spec 'L' gives 'A01(L)'. A null or empty spec returns the number alone, but a
                // spec of only spaces passes the empty check and yields 'A01()'.
                string dishNo = string.IsNullOrEmpty(ChDishno) ? "" : ChDishno.Trim();
                if (string.IsNullOrEmpty(VchSpec))
                {
                    return dishNo;
                }
                else
                {
                    return dishNo + "(" + VchSpec.Trim() + ")";
                }
            }
        }

        /// <summary>
        /// lsc系列服务菜号
        /// </summary>
        public string LscSeriesNo { get; set; }

        /// <summary>
        /// 备注信息
        /// </summary>
        public virtual string VchMemo { get; set; }

        public virtual int IntIdForHangup { get; set; }

        public virtual bool DishSelected { get; set; }

        public  virtual bool IsNeedClearMemberYH { get; set; }
    }
}
