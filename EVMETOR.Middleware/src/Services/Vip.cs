using JALVINO.MobilePOS.Model.ServiceModel;

namespace EVMETOR.Middleware.Services.Vip
{
    public interface IVipMember
    {
        /// <summary>会员卡余额（Amount 为加密金额）</summary>
        VipMemberCuramountModel GetCardCuramount(string memberNo);
    }
}
