/*
 * Lists the order-dish log kinds, each with an explicit integer code that jumps from 10 to 87.
 */
namespace JALVINO.MobilePOS.Model.ServiceModel
{
    public enum OrderDishLogType
    {
        退项=1,
        折扣=2,
        赠送=3,
        定折=4,
        推销员提成=5,
        服务员提成=6,
        点菜员提成=7,
        菜品促销=8,
        取消做法=9,
        退单=10,
        外送员提成=87
    }
}
