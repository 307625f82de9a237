/*
 * Holds one change record for an ordered dish line: type, Impower and Reason strings, operator and
 * time, member and flag strings, quantity and amount as decimals, and a Guid OrderDishId. Backflow
 * is nullable, so a record without it holds null rather than 0.
 */
using System;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    [Serializable]
    public class OrderDishLogModel
    {
        public virtual long FlowID { get; set; }
        public virtual string Type { get; set; }
        public virtual string Impower { get; set; }
        public virtual string Reason { get; set; }
        public virtual string OperID { get; set; }
        public virtual DateTime Operdate { get; set; }
        public virtual string MemberNo { get; set; }
        public virtual string Hqflag { get; set; }
        public virtual string Memo { get; set; }
        public virtual int Orderflow { get; set; }
        public virtual int? Backflow { get; set; }
        public virtual decimal Qty { get; set; }
        public virtual decimal Amt { get; set; }
        public virtual string Upflag { get; set; }
        public virtual Guid OrderDishId { get; set; }
    }
}
