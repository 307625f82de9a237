/*
 * Holds six payment-mode codes as static readonly strings for callers to compare payment mode
 * numbers against; being readonly fields, not const, they are read at run time.
 */
namespace JALVINO.MobilePOS.ServiceModel
{
    public class PayMode
    {
        public PayMode()
        { }

        public static readonly string PAYMODENO_LOCALCARD = "02";  //会员卡会员签单
        public static readonly string PAYMODENO_CHAINCARD = "Z2";  //总会员卡会员签单
        public static readonly string PAY_HUNG_LOCALCARD = "01"; //门店挂账
        public static readonly string PAY_HUNG_CHAINCARD = "Z1"; //总部挂账
        public static readonly string PAYMODE_TICKET_HQ = "87"; //优惠券(总部)
        public static readonly string PAYMODE_TICKET = "88";//优惠券(门店)

    }
}
