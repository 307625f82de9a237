/*
 * A borderless, non-modal loading window tracked per owner form in a static dictionary, so each
 * owner has at most one. ShowDialog opens the window, and CloseDialog closes it and removes its
 * entry.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace EVMETOR.ServerManagement
{
    /// <summary>
    /// 加载等待窗：显示在所属窗体中央，不阻塞调用方，由 CloseDialog 关闭
    /// </summary>
    public class WaitingFrm : Form
    {
        /// <summary>
        /// There is no lock. UCShops calls ShowDialog on the UI thread and calls CloseDialog
        /// through MarshalInvoke.
        /// </summary>
        private static readonly Dictionary<Form, WaitingFrm> _shown = new Dictionary<Form, WaitingFrm>();

        public WaitingFrm()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Size = new Size(260, 60);
            this.BackColor = Color.White;
            this.Controls.Add(new Label()
            {
                Text = "正在加载，请稍候......",
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font("微软雅黑", 11F),
                Image = Properties.Resources.load,
                ImageAlign = ContentAlignment.MiddleLeft
            });
        }

        public static void ShowDialog(Form owner)
        {
            // A null owner, or one that already has a window, is ignored, so repeated calls never
            // stack windows.
            if (owner == null || _shown.ContainsKey(owner)) return;
            var frm = new WaitingFrm();
            _shown[owner] = frm;
            frm.Show(owner);
            // The window is centred by hand over the owner after Show. For example, an 800×600
            // owner at (100,100) places the 260×60 window at (370,370).
            frm.Location = new Point(owner.Left + (owner.Width - frm.Width) / 2, owner.Top + (owner.Height - frm.Height) / 2);
        }

        public static void CloseDialog(Form owner)
        {
            WaitingFrm frm;
            if (owner == null || !_shown.TryGetValue(owner, out frm)) return;
            _shown.Remove(owner);
            frm.Close();
        }
    }
}
