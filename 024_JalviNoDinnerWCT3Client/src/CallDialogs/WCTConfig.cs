/*
 * Logs in to the cloud account and makes the returned user the store's shop. The user's AliUserId
 * and UserName are saved to the shop config and ShopId is set in ClientContext. The dialog ends
 * with OK only after a successful login; Cancel or Escape ends it with Cancel, which Bootup.SignIn
 * treats as failed sign-in.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using JalviNo.Dinner.KB.ClientMiddleWare;
using JalviNo.Dinner.KB.ClientMiddleWare.Config;
using JalviNo.Dinner.KB.ClientService;

namespace JalviNo.Dinner.WCT3.Client.CallDialogs
{
    /// <summary>
    /// 微餐厅账户：登录云端，把门店存入 config/shop.config
    /// </summary>
    public class WCTConfig : Form
    {
        private TextBox txtUser = new TextBox { Location = new Point(90, 45), Width = 180 };
        private TextBox txtPass = new TextBox { Location = new Point(90, 80), Width = 180, UseSystemPasswordChar = true };

        public WCTConfig()
        {
            Text = "微餐厅账户";
            ClientSize = new Size(300, 160);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            // Read once at construction, so the current-shop label does not refresh after a login.
            var shop = ConfigMgr.GetShopConfig();
            var btnLogin = new Button { Text = "登录", Location = new Point(110, 120) };
            var btnCancel = new Button { Text = "取消", Location = new Point(195, 120), DialogResult = DialogResult.Cancel };
            Controls.Add(new Label { Text = "当前门店: " + (string.IsNullOrEmpty(shop.ShopId) ? "未设置" : shop.ShopName + "(" + shop.ShopId + ")"), Location = new Point(20, 15), AutoSize = true });
            Controls.Add(new Label { Text = "账号:", Location = new Point(20, 48), AutoSize = true });
            Controls.Add(new Label { Text = "密码:", Location = new Point(20, 83), AutoSize = true });
            Controls.AddRange(new Control[] { txtUser, txtPass, btnLogin, btnCancel });
            // Enter triggers login and Escape triggers cancel.
            AcceptButton = btnLogin;
            CancelButton = btnCancel;
            btnLogin.Click += btnLogin_Click;
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            // The account name is trimmed but the password is sent exactly as typed.
            var result = APIUtil.Instance.UserLogin(txtUser.Text.Trim(), txtPass.Text);
            // A null result shows the network message. A false State, or true State with no Data,
            // shows the server's Msg.
            if (result == null || !result.State || result.Data == null)
            {
                MessageBox.Show(result == null ? "登录失败，请检查网络" : "登录失败：" + result.Msg);
                return;
            }
            ConfigMgr.SaveShopConfig(new ShopConfig { ShopId = result.Data.AliUserId, ShopName = result.Data.UserName });
            ClientContext.Current.ShopId = result.Data.AliUserId;
            ClientLogger.Info("微餐厅账户登录成功:" + result.Data.UserName);
            // Setting DialogResult ends a modal ShowDialog. Close is still needed when the form
            // was opened modelessly from the tray through DialogUtil.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
