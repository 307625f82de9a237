// Plain stand-in for the receipt printer (no printer driver here): InitPrinter reports the printer
// not ready, the print calls only log.
using System.Collections.Generic;
using EVMETOR.Middleware;
using EVMETOR.Middleware.Models.Pos;
using JALVINO.MobilePOS.Model.ServiceModel;

namespace EVMETOR.Client.Common
{
    public static class GPosDevice
    {
        public static bool InitPrinter(bool a, bool b, bool c, string tableno, string kind)
        {
            Logger.Log("打印机未就绪：" + tableno + " " + kind);
            return false;
        }

        public static void PrintData(OrderMasterModel order, CheckoutMasterModel checkout, string title)
        {
            Logger.Log(title + "：" + order.Billno);
        }

        public static void PrintOrderDish(OrderTempMasterModel order, IList<OrderDishModel> dishes, string title)
        {
            Logger.Log(title + "：" + order.Billno);
        }

        public static void KcPrintOrderDish(OrderMasterModel order, string title)
        {
            Logger.Log(title + "：" + order.Billno);
        }
    }
}
