/*
 * Modal dialog that logs in the KB account through APIUtil.Instance.UserLogin. On success it
 * stores the account in the database through IBasicData.SaveKBConfigToDB, copies it into
 * ClientContext.Current, logs it and closes with OK. On failure it shows a message and stays open.
 */
using JalviNo.Dinner.KB.ClientMiddleWare;
using JalviNo.Dinner.KB.ClientService;
using JalviNo.Dinner.KB.ClientService.ServiceContainer;
using JalviNo.Dinner.KB.SocketMiddleware.Interface;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JalviNo.Dinner.KB.Client
{
    /// <summary>
    /// 口碑账户登录：登录成功后把账户存入门店数据库
    /// </summary>
    public class LoginDialog : Form
    {
        private TextBox txtUser = new TextBox { Location = new Point(90, 20), Width = 180 };
        private TextBox txtPass = new TextBox { Location = new Point(90, 55), Width = 180, UseSystemPasswordChar = true };
        private Button btnLogin = new Button { Text = "登录", Location = new Point(110, 95) };
        /// <summary>
        /// DialogResult.Cancel closes the modal dialog without any handler.
        /// </summary>
        private Button btnCancel = new Button { Text = "取消", Location = new Point(195, 95), DialogResult = DialogResult.Cancel };

        public LoginDialog()
        {
            Text = "口碑账户登录";
            ClientSize = new Size(300, 135);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Controls.Add(new Label { Text = "账号:", Location = new Point(20, 23), AutoSize = true });
            Controls.Add(new Label { Text = "密码:", Location = new Point(20, 58), AutoSize = true });
            Controls.AddRange(new Control[] { txtUser, txtPass, btnLogin, btnCancel });
            // Enter triggers login and Esc triggers cancel.
            AcceptButton = btnLogin;
            CancelButton = btnCancel;
            btnLogin.Click += btnLogin_Click;
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            // Only the user name is trimmed; spaces around the password are sent as typed.
            var result = APIUtil.Instance.UserLogin(txtUser.Text.Trim(), txtPass.Text);
            // A null result is reported as a network problem; a false State or missing Data shows
            // the server's Msg.
            if (result == null || !result.State || result.Data == null)
            {
                MessageBox.Show(result == null ? "登录失败，请检查网络" : "登录失败：" + result.Msg);
                return;
            }
            var account = result.Data;
            // The database save comes first; if it throws, the context below is not updated and
            // the dialog stays open.
            ClientServiceContainer.Instance.GetService<IBasicData>().SaveKBConfigToDB(account.AliUserId, account.UserName, account.Pass);
            ClientContext.Current.ShopId = account.AliUserId;
            // BranchNo is always set to the fixed "one" here.
            ClientContext.Current.BranchNo = "one";
            ClientContext.Current.KBUserName = account.UserName;
            ClientContext.Current.KBPass = account.Pass;
            ClientLogger.Info("口碑账户登录成功:" + account.UserName);
            // Setting DialogResult closes the modal dialog and returns OK to the caller.
            DialogResult = DialogResult.OK;
        }
    }
}
