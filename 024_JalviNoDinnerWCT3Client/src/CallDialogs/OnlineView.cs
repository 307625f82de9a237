/*
 * Shows one status message for the socket connection in a fixed tool window. The title carries the
 * state name and a centered label fills the window.
 */
using System.Drawing;
using System.Windows.Forms;

namespace JalviNo.Dinner.WCT3.Client.CallDialogs
{
    public enum OnlineViewType
    {
        在线,
        离线,
        禁止
    }

    /// <summary>
    /// Socket 服务的在线状态提示，每种状态一个窗口（Singleton.GetOnlineView）
    /// </summary>
    public class OnlineView : Form
    {
        private Label lblMessage = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

        public OnlineView(OnlineViewType onlineViewType)
        {
            Text = "微餐厅助手 - " + onlineViewType;
            ClientSize = new Size(320, 100);
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Controls.Add(lblMessage);
        }

        /// <summary>
        /// Calling this again on the same window replaces the text and brings the window forward.
        /// </summary>
        public void ShowMessage(string message)
        {
            lblMessage.Text = message;
            Show();
            Activate();
        }
    }
}
