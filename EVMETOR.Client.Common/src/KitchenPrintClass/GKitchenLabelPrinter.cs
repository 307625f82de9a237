// Plain stand-in for the kitchen, dish-out and label printers (none here): the calls only log.
using EVMETOR.Middleware;
using JALVINO.MobilePOS.Model.ServiceModel;

namespace EVMETOR.Client.Common.KitchenPrintClass
{
    public static class GKitchenLabelPrinter
    {
        public static void KitchenPrint(OrderMasterModel order, string title) { Logger.Log(title + "：" + order.Billno); }

        public static void DishOutPrint(OrderMasterModel order, string title) { Logger.Log(title + "：" + order.Billno); }

        public static void LabelPrint(OrderMasterModel order) { Logger.Log("标签：" + order.Billno); }

        public static void DishOutCommand(OrderMasterModel order, bool isAddDish) { Logger.Log("出品指令：" + order.Billno); }
    }
}
