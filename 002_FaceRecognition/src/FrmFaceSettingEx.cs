/*
 * Lets the user choose a face-payment provider and, for the Alipay options, a payment mode, and
 * saves both through XmlFile. The constructor loads faceType, writelog and machinetype from the
 * XML settings into the shared FacePayGvar fields, using defaults when a value fails to parse. The
 * Load handler then copies FacePayGvar into the radio buttons and combo box. The confirm handler
 * writes the choices back to FacePayGvar and the XML file, then closes the form. One
 * CheckedChanged handler, shared by all four radio buttons, shows or hides the mode controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using FaceRecognition.Common;
using FaceRecognition.Model;
using System.Reflection;

namespace FaceRecognition
{
    public partial class FrmFaceSettingEx : Form
    {
        public FrmFaceSettingEx()
        {
            InitializeComponent();

            Dictionary<string, List<string>> dictionary = null;
            List<string> xmlKeys = new List<string>();
            List<string> values = new List<string>();
            xmlKeys.Add("faceType");
            xmlKeys.Add("writelog");
            xmlKeys.Add("machinetype");

            // Settings come back as a dictionary of lists, and each lookup below uses the last
            // entry of its list, so a repeated key resolves to its final value. An empty list
            // throws and lands in the catch that applies the default.
            XmlFile.Read(xmlKeys, out dictionary);

            if (dictionary.TryGetValue("facetype", out values))
            {
                try
                {
                    // With ignoreCase set, Enum.Parse accepts a member name in any letter case,
                    // such as "alifacepay", and also numeric text. Anything else is caught and
                    // falls back to NONE.
                    FacePayGvar.FaceType = (FacePayType)Enum.Parse(typeof(FacePayType), values[values.Count - 1], true);
                }
                catch (Exception exc)
                {
                    FacePayGvar.FaceType = FacePayType.NONE;
                    LogWriter.WriteErrLog("加载XML文件异常", exc);
                }
            }
            if (dictionary.TryGetValue("writelog", out values))
            {
                try
                {
                    // Only a case-insensitive "true" turns logging on; any other text gives false.
                    FacePayGvar.Writelog = values[values.Count - 1].ToLower() == "true" ? true : false;
                }
                catch (Exception exc)
                {
                    FacePayGvar.Writelog = false;
                    LogWriter.WriteErrLog("加载XML文件异常", exc);
                }
            }

            if (dictionary.TryGetValue("machinetype", out values))
            {
                try
                {
                    // The confirm handler stores machinetype as the combo index, e.g. "1", so this
                    // relies on Enum.Parse accepting numeric strings. A member name such as
                    // "Common" also parses.
                    FacePayGvar.MachineType = (MachineType)Enum.Parse(typeof(MachineType), values[values.Count - 1], true);
                }
                catch (Exception exc)
                {
                    FacePayGvar.MachineType = MachineType.Common;
                    LogWriter.WriteErrLog("加载XML文件异常#2", exc);
                }
            }
            else
            {
                // A missing machinetype key is not an error: Common is used and only a plain log
                // line is written.
                FacePayGvar.MachineType = MachineType.Common;
                LogWriter.WriteLog("没有配置值,默认Common#", false);
            }
        }

        #region Event

        private void btn_Confirm_Click(object sender, EventArgs e)
        {
            try
            {
                // The provider buttons are tested in order. If none of the three is checked, the
                // result is NONE, and the same value goes to both FacePayGvar and the XML write.
                FacePayType type = FacePayType.NONE;
                if (this.rb_WxFace.Checked)
                {
                    type = FacePayType.WxFacePay;
                    FacePayGvar.FaceType = FacePayType.WxFacePay;
                }
                else if (this.rb_AliFace.Checked)
                {
                    type = FacePayType.AliFacePay;
                    FacePayGvar.FaceType = FacePayType.AliFacePay;
                }
                else if (this.rb_AliFaceAndWxFace.Checked)
                {
                    type = FacePayType.AliFacePayAndWxFacePay;
                    FacePayGvar.FaceType = FacePayType.AliFacePayAndWxFacePay;
                }
                else
                {
                    type = FacePayType.NONE;
                    FacePayGvar.FaceType = FacePayType.NONE;
                }

                Dictionary<string, string> xmlkeyValues = new Dictionary<string, string>();
                xmlkeyValues.Add("faceType", type.ToString());
                // The mode is saved as the combo's index rather than its text, which the
                // constructor parses back into MachineType on the next start.
                xmlkeyValues.Add("machinetype", this.cboxType.SelectedIndex.ToString());
                XmlFile.Write(xmlkeyValues);
            }
            catch (Exception ex)
            {
                LogWriter.WriteErrLog("保存设置参数异常", ex);
                Close();
            }
            Close();
        }

        private void btn_Exit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void FrmFaceSettingEx_Load(object sender, EventArgs e)
        {
            try
            {
                // If the assembly has a description attribute, its text replaces the placeholder
                // version label. Any failure here leaves the designer text in place.
                object[] objs =  Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), true);
                if (objs != null && objs.Length > 0)
                {
                    AssemblyDescriptionAttribute description = objs[0] as AssemblyDescriptionAttribute;
                    if (description != null)
                    {
                        lblVer.Text = description.Description;
                    }
                }
            }
            catch
            {
            }

            // Any FaceType value not listed here selects the None button.
            switch (FacePayGvar.FaceType)
            {
                case FacePayType.WxFacePay:
                    this.rb_WxFace.Checked = true;
                    break;
                case FacePayType.AliFacePay:
                    this.rb_AliFace.Checked = true;
                    break;
                case FacePayType.AliFacePayAndWxFacePay:
                    rb_AliFaceAndWxFace.Checked = true;
                    break;
                default:
                    this.rb_None.Checked = true;
                    break;
            }

            // MachineType's integer value is used directly as the combo index, so it must be 0 or
            // 1 to match the two items.
            cboxType.SelectedIndex = (int)FacePayGvar.MachineType;
        }

        private void FrmFaceSettingEx_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                if (sender is Control)
                {
                    e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    // The form has no border, so this draws its own 2-pixel frame. Subtracting 1
                    // from width and height keeps the right and bottom edges inside, e.g. a
                    // 521x281 client area gets a 520x280 rectangle.
                    e.Graphics.DrawRectangle(new Pen(Color.FromArgb(78, 74, 76), 2), new Rectangle(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width - 1, ClientRectangle.Height - 1));
                }
            }
            catch
            {
            }
        }

        #endregion

        /// <summary>
        /// Checking either Alipay button shows the mode label and combo box. Any button becoming
        /// unchecked hides them, so choosing None or WeChat hides them through the previously
        /// checked button's event.
        /// </summary>
        private void rb_AliFace_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            if (rb.Checked)
            {
                if (rb.Name == "rb_AliFace" || rb.Name == "rb_AliFaceAndWxFace")
                {
                    lblModel.Visible = cboxType.Visible = true;
                }
            }
            else
            {
                lblModel.Visible =  cboxType.Visible = false;
            }
        }
    }
}
