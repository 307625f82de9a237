/*
 * Offers each OperatingMode as a radio button with the first one preselected. OK stores the chosen
 * mode's number as text in operatingMode; Cancel leaves it null.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace JalviNo.Dinner.WCT3.Client
{
    /// <summary>
    /// 首次启动选择运行模式
    /// </summary>
    public class OperatingModeDialog : Form
    {
        /// <summary>选中的模式数值："0" "1" "2"</summary>
        public string operatingMode;

        private RadioButton[] modes;

        public OperatingModeDialog()
        {
            Text = "选择运行模式";
            ClientSize = new Size(300, 170);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            // Buttons follow enum declaration order and are spaced 30 px apart, at y = 20, 50 and
            // 80. Each Tag holds the mode's int value.
            modes = Enum.GetValues(typeof(OperatingMode)).Cast<OperatingMode>()
                .Select((m, i) => new RadioButton { Text = m.ToString(), Tag = (int)m, Location = new Point(40, 20 + i * 30), AutoSize = true, Checked = i == 0 }).ToArray();
            var btnOK = new Button { Text = "确定", Location = new Point(110, 125) };
            var btnCancel = new Button { Text = "取消", Location = new Point(195, 125), DialogResult = DialogResult.Cancel };
            btnOK.Click += (s, e) =>
            {
                // One button is always checked, because the first is preselected and radio buttons
                // in one container exclude each other; choosing 总部 gives "2".
                operatingMode = modes.First(r => r.Checked).Tag.ToString();
                DialogResult = DialogResult.OK;
            };
            Controls.AddRange(modes);
            Controls.AddRange(new Control[] { btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }
    }
}
