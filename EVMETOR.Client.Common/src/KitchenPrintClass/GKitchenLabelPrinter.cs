using EVMETOR.Middleware;
using JALVINO.MobilePOS.Model.ServiceModel;

namespace EVMETOR.Client.Common.KitchenPrintClass
{
    /// <summary>
    /// 厨打、出品、标签打印机与出品指令：本机没有这些设备，只记日志（设备的替代品）
    /// </summary>
    public static class GKitchenLabelPrinter
    {
        public static void KitchenPrint(OrderMasterModel order, string title) { Logger.Log(title + "：" + order.Billno); }

        public static void DishOutPrint(OrderMasterModel order, string title) { Logger.Log(title + "：" + order.Billno); }

        public static void LabelPrint(OrderMasterModel order) { Logger.Log("标签：" + order.Billno); }

        public static void DishOutCommand(OrderMasterModel order, bool isAddDish) { Logger.Log("出品指令：" + order.Billno); }
    }
}
