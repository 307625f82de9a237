namespace EVMETOR.Client.Common.SetModels
{
    /// <summary>设备设置</summary>
    public class DeviceSetting
    {
        /// <summary>扫码结账打印结账单</summary>
        public bool SweepCodePrint { get; set; }
    }

    /// <summary>单据设置</summary>
    public class BillSetting
    {
        /// <summary>取餐号位数</summary>
        public int FlowNoDec { get; set; }
    }

    /// <summary>点菜设置</summary>
    public class OrderDishSetting
    {
        /// <summary>快餐打印柜台点菜总单</summary>
        public bool KcPrintTotal { get; set; }
    }
}
