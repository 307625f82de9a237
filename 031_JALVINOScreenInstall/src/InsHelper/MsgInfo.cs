/*
 * Wraps MessageBox with a fixed caption and icon for error and information prompts, each showing a
 * single OK button.
 */
using System.Windows.Forms;

namespace JALVINO.Screen.Install.InsHelper
{
    public static class MsgInfo
    {
        public static void Error(string msg)
        {
            MessageBox.Show(msg, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void Information(string msg)
        {
            MessageBox.Show(msg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
