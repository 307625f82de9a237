/*
 * Enumerations for face payment: payment provider, Alipay machine mode, and several status, model
 * and device kinds that declare one member or none.
 */
namespace FaceRecognition.Model
{
    /// <summary>
    /// 刷脸支付方式
    /// </summary>
    public enum FacePayType { NONE, WxFacePay, AliFacePay, AliFacePayAndWxFacePay }

    /// <summary>
    /// 支付宝支付模式，值与设置窗体下拉框的序号一致
    /// </summary>
    public enum MachineType { Common = 0, ABCP = 1 }

    public enum WxFacePayInitStatus { NONE }

    public enum FuncResultStatus { }

    public enum ModelType { }

    public enum DeviceType { }
}
