/*
 * Holds one promotion record: number and name, four DateTime fields, seven string fields named
 * after the weekdays, member and birthday conditions, audit fields, and the child lists Details
 * and ExcludeTypes. The constructor sets nothing, so the DateTimes start at DateTime.MinValue and
 * both lists start null. PromotionProModel carries only an Amount.
 */
using System;
using System.Collections.Generic;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    [Serializable]
    public class PromotionModel
    {
        #region 成员属性

        public virtual string Promotionno { get; set; }
        
        public virtual string Salename { get; set; }
        
        public virtual string Remark { get; set; }
        
        public virtual string Type { get; set; }
        
        public virtual string Mflag { get; set; }
        
        public virtual DateTime DBegin { get; set; }
        
        public virtual DateTime DEnd { get; set; }
        
        public virtual DateTime Sbegin { get; set; }
        
        public virtual DateTime Send { get; set; }
        
        public virtual string Sun { get; set; }
        
        public virtual string Mon { get; set; }
        
        public virtual string Tue { get; set; }
        
        public virtual string Wed { get; set; }
        
        public virtual string Thu { get; set; }
        
        public virtual string Fri { get; set; }
        
        public virtual string Sat { get; set; }
        
        public virtual string Member { get; set; }
        
        public virtual int Day { get; set; }
       
        public virtual string Birthday { get; set; }
        
        public virtual string Stopflag { get; set; }
        
        public virtual string Membertypeno { get; set; }
        
        /// <summary>
        /// OrderTableModel.CalcuatePromotion compares Fav with exactly "Y" to choose its strict
        /// path, so any other value, including null or lowercase, takes the default path.
        /// </summary>
        public virtual string Fav { get; set; }
        
        public virtual string More { get; set; }
        
        public virtual string State { get; set; }

        public virtual string Operatorid { get; set; }

        public virtual DateTime Operatedate { get; set; }

        public virtual string Auditor { get; set; }

        public virtual DateTime? Auditdate { get; set; }


            #endregion
            #region  子表
        public IList<PromotionProModel> Details { get; set; }
        public string BranchNo { get; set; }

        /// <summary>
        /// CalcuatePromotion treats null and an empty list alike as no exclusions and compares
        /// trimmed Typeno values with each dish's trimmed type number.
        /// </summary>
        public IList<PromotionTypeModel> ExcludeTypes { get; set; }

        public string MemberTypeName { get; set; }
            #endregion
            #region 构造函数
        public PromotionModel()
        {

        }
        #endregion
    }


    public class PromotionProModel
    {
        public PromotionProModel()
        { }

        /// <summary>减免金额</summary>
        public decimal Amount { get; set; }
    }
}
