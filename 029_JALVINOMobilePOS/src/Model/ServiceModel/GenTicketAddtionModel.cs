/*
 * Holds the values that GenTicketModel keeps, one per row, in its Details list. Apart from a
 * constructor that seeds two defaults it has no logic. Because it is marked Serializable, every
 * property's backing field is part of its serialized form, including the two non-virtual name
 * properties.
 */
using System;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    [Serializable]
    public class GenTicketAddtionModel
    {
        /// <summary>
        /// State starts at "N" and Genticketno at an empty string, so a new row never carries null
        /// in these two. Every other string stays null until set, and every DateTime stays at
        /// DateTime.MinValue.
        /// </summary>
        public GenTicketAddtionModel()
        {
            this.State = "N";
            this.Genticketno = string.Empty;
        }
        public virtual string Genticketno { get; set; }
        public virtual int Id { get; set; }
        public virtual DateTime Beginvalid { get; set; }
        public virtual DateTime Endvalid { get; set; }
        public virtual int Putcount { get; set; }
        public virtual int Quantity { get; set; }
        public virtual string Prefixcode { get; set; }
        public virtual string Snum { get; set; }
        public virtual string Enum { get; set; }
        public virtual string Jumplist { get; set; }
        public virtual string Operid { get; set; }
        public virtual DateTime Operdate { get; set; }
        public virtual string Audit { get; set; }
        /// <summary>
        /// AuditDate is the only nullable date here, so it can stay unset while Beginvalid,
        /// Endvalid and Operdate always hold some value.
        /// </summary>
        public virtual DateTime? AuditDate { get; set; }
        public virtual string State { get; set; }
        /// <summary>
        /// OperName and AuditName are not virtual, unlike every other property here, so a subclass
        /// cannot override them.
        /// </summary>
        public string OperName { get; set; }
        public string AuditName { get; set; }
	}
}
