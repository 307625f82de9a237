/*
 * Edits the message-push settings held in the shared ServiceUtility._messagesetting object and
 * stores them as child elements of a Configuration root in the XML file at
 * ServiceUtility._configPath. Load runs ServiceUtility.InitMessage in the background, then copies
 * the shared values into the form, so the form reflects the settings only after that call
 * finishes. Saving checks the form, then SaveConfig writes six fields. The status picture and the
 * clear button change Status, which is written on its own through SaveSinglePara, and both then
 * raise MessagePush with an empty string.
 */
using EVMETOR.Core;
using EVMETOR.Core.Utils;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;

namespace EVMETOR.ServerManagement.UC
{
    public partial class UCMessage : UserControl
    {
        /// <summary>
        /// Called with an empty string after Status changes, by toggle or by clear. It is
        /// null-checked before each call, so leaving it unset just skips the notification.
        /// </summary>
        public MessageAction MessagePush;

        public UCMessage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Process.Start hands the fixed URL to the system's default handler. Its result is not
        /// checked and no exception is caught here.
        /// </summary>
        private void lkjxt_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.winic.org/reg_real.asp?soft=reg_real&agent_num=AGENT_NUMBER");
        }

        /// <summary>
        /// The waiting dialog opens before the task starts and is closed inside the continuation.
        /// ContinueWith has no options, so it runs whether InitMessage completes or throws, and the
        /// dialog closes in both cases.
        /// </summary>
        public void Load()
        {
            WaitingFrm.ShowDialog(this.ParentForm);
            Task.Factory.StartNew(() =>
            {
                ServiceUtility.InitMessage();
            }).ContinueWith(t =>
            {
                // Control updates go through MarshalInvoke because the continuation is not
                // guaranteed to run on the UI thread.
                this.MarshalInvoke(() =>
                {
                    this.RefreshStatus();
                    WaitingFrm.CloseDialog(this.ParentForm);
                });
            });
        }

        /// <summary>
        /// Copies every shared field into its control, including link_net_ref into the hidden URL
        /// box. The open or closed image is chosen only from Status.
        /// </summary>
        private void RefreshStatus()
        {
            picRS.Image = ServiceUtility._messagesetting.Status ? Properties.Resources.p_Open : Properties.Resources.p_Close; ;
            txtIntal.Text = ServiceUtility._messagesetting.interval.ToString();
            txtpass.Text = ServiceUtility._messagesetting.link_net_pass;
            txturl.Text = ServiceUtility._messagesetting.link_net_ref;
            txtuserid.Text = ServiceUtility._messagesetting.link_net_user;
            txtname.Text = ServiceUtility._messagesetting.link_net_messname;
            txtTel.Text = ServiceUtility._messagesetting.link_net_tel;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Checks run in a fixed order: interval, user, password, phone. The first one that
            // fails gets focus and stops the save. For example, "3" is rejected and "60" passes.
            // The signature field may be left empty.
            if (txtIntal.Text.TryInt() < 5)
            {
                MessageBox.Show("推送间隔不能小于5");
                txtIntal.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtuserid.Text))
            {
                MessageBox.Show("请输入登录用户");
                txtuserid.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtpass.Text))
            {
                MessageBox.Show("请输入登录密码");
                txtpass.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtTel.Text))
            {
                MessageBox.Show("请输入联系人电话");
                txtTel.Focus();
                return;
            }

            // Reached only after all four checks pass. The success message assumes SaveConfig did
            // not throw.
            this.SaveConfig();
            MessageBox.Show("保存成功！");
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        private void SaveSinglePara(string para, string value)
        {
            // Updates or adds one /Configuration/{para} element and keeps every other element in
            // the file. The para string is used both in the XPath and as an element name, so it
            // must be a valid XML name.
            XmlDocument xmlDoc = new XmlDocument();
            // A null XmlResolver stops Load from fetching external DTDs or entities.
            xmlDoc.XmlResolver = null;
            if (System.IO.File.Exists(ServiceUtility._configPath))
            {
                xmlDoc.Load(ServiceUtility._configPath);
                XmlNode xn = xmlDoc.SelectSingleNode(string.Format("/Configuration/{0}", para));
                if (xn == null)
                {
                    XmlElement en = xmlDoc.CreateElement(para);
                    en.InnerText = value;
                    xmlDoc.DocumentElement.AppendChild(en);
                }
                else xn.InnerText = value;
            }
            else
            {
                // With no file yet, a new document is created that holds only this one element.
                XmlElement root = xmlDoc.CreateElement("Configuration");
                XmlElement singleEle = xmlDoc.CreateElement(para);
                singleEle.InnerText = value;
                root.AppendChild(singleEle);
                xmlDoc.AppendChild(root);
            }

            xmlDoc.Save(ServiceUtility._configPath);
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        private void SaveConfig()
        {
            // The shared object is updated first because the XML writes below read from it. The
            // password goes in encrypted, so the file receives ciphertext, and the in-memory value
            // is put back to plaintext only after Save.
            ServiceUtility._messagesetting.interval = txtIntal.Text.TryInt();
            ServiceUtility._messagesetting.link_net_pass = SIEncrypt.DESEncrypt(txtpass.Text, "111");
            ServiceUtility._messagesetting.link_net_ref = txturl.Text;
            ServiceUtility._messagesetting.link_net_user = txtuserid.Text;
            ServiceUtility._messagesetting.link_net_messname = txtname.Text;
            ServiceUtility._messagesetting.link_net_tel = txtTel.Text;

            // Each of the six elements follows the same find-or-append pattern, so elements this
            // method does not manage, such as Status, survive a save.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            if (System.IO.File.Exists(ServiceUtility._configPath))
            {
                xmlDoc.Load(ServiceUtility._configPath);
                XmlNode userXn = xmlDoc.SelectSingleNode("/Configuration/link_net_user");
                if (userXn == null)
                {
                    XmlElement en = xmlDoc.CreateElement("link_net_user");
                    en.InnerText = ServiceUtility._messagesetting.link_net_user;
                    // New elements are appended under DocumentElement whatever its name, while the
                    // lookups above only match a root named Configuration.
                    xmlDoc.DocumentElement.AppendChild(en);
                }
                else userXn.InnerText = ServiceUtility._messagesetting.link_net_user;

                XmlNode refXn = xmlDoc.SelectSingleNode("/Configuration/link_net_ref");
                if (refXn == null)
                {
                    XmlElement en = xmlDoc.CreateElement("link_net_ref");
                    en.InnerText = ServiceUtility._messagesetting.link_net_ref;
                    xmlDoc.DocumentElement.AppendChild(en);
                }
                else refXn.InnerText = ServiceUtility._messagesetting.link_net_ref;

                XmlNode passXn = xmlDoc.SelectSingleNode("/Configuration/link_net_pass");
                if (passXn == null)
                {
                    XmlElement en = xmlDoc.CreateElement("link_net_pass");
                    en.InnerText = ServiceUtility._messagesetting.link_net_pass;
                    xmlDoc.DocumentElement.AppendChild(en);
                }
                else passXn.InnerText = ServiceUtility._messagesetting.link_net_pass;

                XmlNode messXn = xmlDoc.SelectSingleNode("/Configuration/link_net_messname");
                if (messXn == null)
                {
                    XmlElement en = xmlDoc.CreateElement("link_net_messname");
                    en.InnerText = ServiceUtility._messagesetting.link_net_messname;
                    xmlDoc.DocumentElement.AppendChild(en);
                }
                else messXn.InnerText = ServiceUtility._messagesetting.link_net_messname;

                XmlNode intXn = xmlDoc.SelectSingleNode("/Configuration/interval");
                if (intXn == null)
                {
                    XmlElement en = xmlDoc.CreateElement("interval");
                    en.InnerText = ServiceUtility._messagesetting.interval.ToString();
                    xmlDoc.DocumentElement.AppendChild(en);
                }
                else intXn.InnerText = ServiceUtility._messagesetting.interval.ToString();

                XmlNode linkTelXn = xmlDoc.SelectSingleNode("/Configuration/link_net_tel");
                if (linkTelXn == null)
                {
                    XmlElement en = xmlDoc.CreateElement("link_net_tel");
                    en.InnerText = ServiceUtility._messagesetting.link_net_tel;
                    xmlDoc.DocumentElement.AppendChild(en);
                }
                else linkTelXn.InnerText = ServiceUtility._messagesetting.link_net_tel;
            }
            else
            {
                // A fresh file gets all six elements in this order but no Status element. Status
                // appears only once SaveSinglePara writes it.
                XmlElement root = xmlDoc.CreateElement("Configuration");
                XmlElement userEle = xmlDoc.CreateElement("link_net_user");
                XmlElement refEle = xmlDoc.CreateElement("link_net_ref");
                XmlElement passEle = xmlDoc.CreateElement("link_net_pass");
                XmlElement messEle = xmlDoc.CreateElement("link_net_messname");
                XmlElement intEle = xmlDoc.CreateElement("interval");
                XmlElement linkTelEle = xmlDoc.CreateElement("link_net_tel");

                userEle.InnerText = ServiceUtility._messagesetting.link_net_user;
                refEle.InnerText = ServiceUtility._messagesetting.link_net_ref;
                passEle.InnerText = ServiceUtility._messagesetting.link_net_pass;
                messEle.InnerText = ServiceUtility._messagesetting.link_net_messname;
                intEle.InnerText = ServiceUtility._messagesetting.interval.ToString();
                linkTelEle.InnerText = ServiceUtility._messagesetting.link_net_tel;

                root.AppendChild(userEle);
                root.AppendChild(refEle);
                root.AppendChild(passEle);
                root.AppendChild(messEle);
                root.AppendChild(intEle);
                root.AppendChild(linkTelEle);
                xmlDoc.AppendChild(root);
            }

            // Save overwrites the whole file with the merged document.
            xmlDoc.Save(ServiceUtility._configPath);
            // 文件中存密文，内存中保留明文供发送短信使用（与 InitMessage 读取后一致）
            ServiceUtility._messagesetting.link_net_pass = txtpass.Text;
        }

        /// <summary>
        /// Clearing skips btnSave_Click's checks, so the empty user, password and phone are written
        /// as they are. The URL box is not reset, so link_net_ref keeps its value.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("是否清除当前配置？", "确认", MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {

                txtIntal.Text = "60";
                txtuserid.Text = "";
                txtpass.Text = "";
                txtname.Text = "";
                txtTel.Text = "";

                // Status must be false before SaveConfig and SaveSinglePara run. The file is
                // loaded and saved twice in a row, and Status ends up stored as "False".
                ServiceUtility._messagesetting.Status = false;
                picRS.Image = ServiceUtility._messagesetting.Status ? Properties.Resources.p_Open : Properties.Resources.p_Close; ;
                this.SaveConfig();
                SaveSinglePara("Status", ServiceUtility._messagesetting.Status.ToString());
                // Listeners are notified only after both writes finish.
                if (MessagePush != null) MessagePush("");
                MessageBox.Show("清除成功！");
            }
        }

        private void picRS_Click(object sender, EventArgs e)
        {
            // Enabling checks the saved values in the shared object, not unsaved text in the form.
            // A user who typed but did not press save is still refused. Disabling is never
            // checked.
            if (!ServiceUtility._messagesetting.Status)
            {
                if (string.IsNullOrEmpty(ServiceUtility._messagesetting.link_net_user) || string.IsNullOrEmpty(ServiceUtility._messagesetting.link_net_pass) || string.IsNullOrEmpty(ServiceUtility._messagesetting.link_net_tel))
                {
                    MessageBox.Show("配置不完整，请先配置保存！");
                    return;
                }
            }
            // The new Status is written to the file right away as "True" or "False" before the
            // image and MessagePush are updated.
            ServiceUtility._messagesetting.Status = !ServiceUtility._messagesetting.Status;
            SaveSinglePara("Status", ServiceUtility._messagesetting.Status.ToString());
            picRS.Image = ServiceUtility._messagesetting.Status ? Properties.Resources.p_Open : Properties.Resources.p_Close;
            if (MessagePush != null)
            {
                MessagePush("");
            }
        }


        private void btnShowLog_Click(object sender, EventArgs e)
        {
            try
            {
                // Resolves to a log\message folder under the application base directory.
                string logDir = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log", "message");
                // The folder is created first so Process.Start always opens an existing directory.
                // Any exception from creating or opening it is shown in a message box instead of
                // being rethrown.
                if (!System.IO.Directory.Exists(logDir)) System.IO.Directory.CreateDirectory(logDir);
                System.Diagnostics.Process.Start(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log", "message"));
            }
            catch(Exception ex)
            {
                MessageBox.Show(string.Format("查看推送日志失败，原因：{0}",ex.Message));
            }
            
        }
    }
}
