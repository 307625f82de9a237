/*
 * Sets the static gateway name from the first argument and builds a WxPayInfo whose trade number
 * changes every second. It then passes that info to the waiting form on the STA thread that
 * WinForms needs.
 */
using System;
using DalreVo;
using LibBarcodePay;

// 示例：为一笔 0.01 元的微信付款打开等待窗体，关闭后输出结果。
// 参数：[支付网关地址（GParam.domain_name）] [本地支付中转的 IP]
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        // GParam.domain_name is static, so this override holds for the rest of the process;
        // without an argument the default stays.
        if (args.Length > 0) GParam.domain_name = args[0];
        // Two runs within the same second produce the same out_trade_no, because it is "EX" plus a
        // timestamp to the second.
        WxPayInfo pay = new WxPayInfo()
        {
            wxpay_serverip = args.Length > 1 ? args[1] : "localhost",
            out_trade_no = "EX" + DateTime.Now.ToString("yyyyMMddHHmmss"),
            flow_no = "1",
            total_fee = 1,
            auth_code = "134567890123456789"
        };
        WxReturnToProduct rt = new WxReturnToProduct();
        // The form receives the info, a separate shallow copy of it and rt; rt is read only after
        // ShowDialog returns, and the form is disposed after the print.
        using (FrmWaitWx frm = new FrmWaitWx(pay, pay.ShallowCopy(), MyTradeType.pay, rt))
        {
            frm.ShowDialog();
            Console.WriteLine(frm.trade_status + " " + frm.LabelReturnMsg + " " + rt.out_trade_no);
        }
    }
}
