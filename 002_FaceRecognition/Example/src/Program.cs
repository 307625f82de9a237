/*
 * Shows the face-payment settings form and, once it closes, prints the FacePayGvar face type and
 * machine type.
 */
using System;
using System.Windows.Forms;
using FaceRecognition;
using FaceRecognition.Model;

// 示例：打开刷脸支付设置窗体，关闭后输出当前的设置。
static class Program
{
    [STAThread]
    static void Main()
    {
        Application.Run(new FrmFaceSettingEx());
        Console.WriteLine(FacePayGvar.FaceType + " " + FacePayGvar.MachineType);
    }
}
