/*
 * Ticket states with explicit codes 0, 1 and 2; code 0 is also default(TicketState).
 */
using System;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    public enum TicketState
    {
        可用=0,
        已使用=1,
        不可用=2,
    }

}
