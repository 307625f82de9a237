/*
 * Serializable bag of four strings and one integer; ai_num defaults to 0 and every string to null.
 */
using System;


namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    public class SettleAccountCheckTicket
    {
        public string ch_genticketno { get; set; }

        public string as_ticketno { get; set; }

        public int ai_num { get; set; }

        public string ch_branchno { get; set; }

        public string ch_isbranch { get; set; }

    }
}
