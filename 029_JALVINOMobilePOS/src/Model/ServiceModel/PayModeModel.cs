/*
 * Holds one payment-mode record as settable virtual properties: codes, names and flags as strings,
 * and Rate and Maxface as decimals. It is marked Serializable. The empty constructor leaves every
 * string null and both decimals at zero, so callers fill in whatever fields they need.
 */
using System;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    /// <summary>
    /// 付款管理实体类
    /// </summary>
    [Serializable]
    public class PayModeModel
    {
        #region Generated Properties

        public virtual string Paymodeno { get; set; }

        public virtual string Paymode { get; set; }

        public virtual string Type { get; set; }

        public virtual decimal Rate { get; set; }

        public virtual string Shortcut { get; set; }

        public virtual decimal Maxface { get; set; }

        public virtual string Pointflag { get; set; }

        public virtual string bCheck { get; set; }

        public virtual string Ticketno { get; set; }

        public virtual string Validflag { get; set; }


        public virtual string Hang { get; set; }


        public virtual string Member { get; set; }


        public virtual string Bus { get; set; }


        public virtual string Incomeflag { get; set; }


        public virtual string Ctrl { get; set; }



        public virtual string Free { get; set; }


        public virtual string ValidflagPos { get; set; }


        public virtual string Receivedflag { get; set; }

        #endregion Generated Properties
        public PayModeModel()
        { }
    }
}
