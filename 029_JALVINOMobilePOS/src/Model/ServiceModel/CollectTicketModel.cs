/*
 * Plain mutable record of values kept when a ticket is collected, linking ticket numbers to a
 * bill, a payment and a branch.
 */
using System;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    /// <summary>
    /// 收券(领券时需要记录的信息)
    /// </summary>
    public class CollectTicketModel
    {
        public virtual int FlowId { get; set; }

        public virtual string SnumNo { get; set; }

        public virtual string GenTicketNo { get; set; }

        public virtual string BillNo { get; set; }

        public virtual string PayNo { get; set; }

        /// <summary>
        /// Face amount is an int while Payamt is a decimal, so a fractional face value cannot be
        /// held here.
        /// </summary>
        public virtual int Faceamt { get; set; }

        public virtual DateTime OperDate { get; set; }

        public virtual decimal Payamt { get; set; }

        public virtual int Count { get; set; }

        public virtual string TicketNo { get; set; }

        public virtual string BranchNo { get; set; }

    }
}
