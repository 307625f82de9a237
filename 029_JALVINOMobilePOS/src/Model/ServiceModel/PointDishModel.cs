/*
 * Holds one gift entry with its code, name, nullable Point value, spec and table, plus a selection
 * flag and an Amount. TotalPoint multiplies Amount by Point and rounds up. The Dis* properties
 * format Amount and TotalPoint with two decimals, so 2.5 becomes "2.50".
 */
using System;
using EVMETOR.Core;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    ///<summary>
    ///发起活动实体类
    ///</summary>
    [Serializable]
    public class PointDishModel
    {
        #region 成员变量

        public virtual long FlowID { get; set; }


        public virtual string Giftno { get; set; }


        public virtual string Giftname { get; set; }


        public virtual decimal? Point { get; set; }

        public virtual string Dishflag { get; set; }

        public virtual string Spec { get; set; }

        public bool IsSelected { get; set; }

        public decimal Amount { get; set; }

        public string DisAmount { get { return Amount.ToString("0.00"); } }


        public string IntID { get; set; }

        public decimal TotalPoint
        {
            get
            {
                decimal _Amount = this.Amount;

                decimal? _Point = this.Point;
                decimal? tempPoint = _Amount * _Point;

                // Rounds up to a whole number: Amount 3 and Point 1.5 give 4.5, shown as "5.00". A
                // null Point makes tempPoint null, and Value then throws
                // InvalidOperationException.
                return Math.Ceiling(tempPoint.Value);
            }
        }

       

        public string DisTotalPoint { get { return TotalPoint.ToString("0.00"); } }

        public string ChSpecialflag { get; set; }

        public string TableNo { get; set; }

        public string TableName { get; set; }


        #endregion

    }
}
