/*
 * Serializable holder of ticket values that also carries a Details list of GenTicketAddtionModel
 * rows. There is no constructor and no logic, so every member keeps its type default until a
 * caller assigns it.
 */
using System;
using System.Collections.Generic;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    [Serializable]
    public class GenTicketModel
    {
        public virtual string Genticketno { get; set; }
        public virtual string Ticketno { get; set; }
        /// <summary>
        /// Faceamt is an int while Busamt is a nullable decimal, so Faceamt holds whole numbers
        /// only and Busamt may be absent.
        /// </summary>
        public virtual int Faceamt { get; set; }
        public virtual DateTime BeginValid { get; set; }
        public virtual DateTime EndValid { get; set; }
        public virtual DateTime Operdate { get; set; }
        public virtual string Operid { get; set; }
        public virtual string PrefixCode { get; set; }
        public virtual string Snum { get; set; }
        public virtual string Enum { get; set; }
        public virtual string Jumplist { get; set; }
        public virtual int Putcount { get; set; }
        public virtual int Quantity { get; set; }
        public virtual Decimal? Busamt { get; set; }
        public virtual string ControlFlag { get; set; }
        public virtual string TicketName { get; set; }
        public virtual string Spell { get; set; }
        public virtual string Validflag { get; set; }
        /// <summary>
        /// UseBeginTime and UseEndTime are strings, not DateTime, so any parsing or comparison of
        /// them falls to the code that reads them.
        /// </summary>
        public virtual string UseBeginTime { get; set; }
        public virtual string UseEndTime { get; set; }

        /// <summary>
        /// RealTicketNo, RealTicketQty and OverFlag are set like the other properties, and
        /// RealTicketQty is zero until assigned.
        /// </summary>
        public virtual string RealTicketNo { get; set; }
        public virtual int RealTicketQty { get; set; }
        public virtual string OverFlag { get; set; }

        /// <summary>
        /// Details is neither virtual nor initialised, so it is null on a new instance and callers
        /// must check it before iterating.
        /// </summary>
        public List<GenTicketAddtionModel> Details { get; set; }
    }
}
