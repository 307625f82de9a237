/*
 * Builds a QR code bitmap from a string with the QRCoder library and logs the input. It returns
 * null instead of throwing when generation fails.
 */
using JalviNo.Dinner.MobileShop.ClientService.Logger;
using System;

namespace JalviNo.Dinner.MobileShop.ClientService.Util
{
    /// <summary>
    /// 二维码工具
    /// </summary>
    public class QRCodeUtil
    {
        /// <summary>
        /// 获取二维码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static System.Drawing.Bitmap GetQRCode(string str)
        {
            try
            {
                ClientLogger.Info("二维码生成信息:" + str);
                QRCoder.QRCodeGenerator qrGenerator = new QRCoder.QRCodeGenerator();
                // Uses error correction level Q, no forced UTF-8 and no byte order mark, and the
                // default ECI. Version -1 lets the library pick the size.
                QRCoder.QRCodeData qrCodeData = qrGenerator.CreateQrCode(str, QRCoder.QRCodeGenerator.ECCLevel.Q, false, false, QRCoder.QRCodeGenerator.EciMode.Default, -1);
                QRCoder.QRCode qrCode = new QRCoder.QRCode(qrCodeData);
                // Draws 5 pixels per module, black on white. With no icon, the 15 and 6 icon
                // settings have no effect, and false leaves out the quiet zone.
                System.Drawing.Bitmap qrCodeImage = qrCode.GetGraphic(5, System.Drawing.Color.Black, System.Drawing.Color.White, null, 15, 6, false);
                return qrCodeImage;
            }
            catch (Exception ex)
            {
                ClientLogger.Info("二维码生成失败:" + str, ex);
                return null;
            }
        }
    }
}
