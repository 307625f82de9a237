/*
 * Links a promotion number to a dish type number; CalcuatePromotion trims Typeno into its
 * exclusion list.
 */
using System;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    [Serializable]
    public class PromotionTypeModel
    {
        #region 成员属性

        public virtual string Promotionno { get; set; }

        public virtual string Typeno { get; set; }

        #endregion

        public PromotionTypeModel()
        { }
    }
}
