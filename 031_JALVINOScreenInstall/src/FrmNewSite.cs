/*
 * Collects site and database details for an install, stores them in the shared
 * InstallConfig.Current and then opens the install form. Rows are laid out through AddRow. The
 * protected constructor lets a subclass skip the three site rows and put its own input at row 0.
 * btnNext_Click asks the virtual InstallType and GetWebSite for the mode and the site, so a
 * subclass changes both by overriding them.
 */
using JALVINO.Screen.Install.InsHelper;
using JALVINO.Screen.Install.Model;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JALVINO.Screen.Install
{
    /// <summary>
    /// 新建网站：站点与数据库信息写入 InstallConfig 后进入安装
    /// </summary>
    public class FrmNewSite : FrmBase
    {
        /// <summary>
        /// These stay null when the protected constructor runs with newSite false, so only this
        /// class's GetWebSite may read them.
        /// </summary>
        private TextBox txtSiteName, txtAddress, txtPath;
        private TextBox txtDbAddress, txtDbName, txtLoginName, txtPassword, txtWeburl;

        public FrmNewSite(Form previousForm) : this(previousForm, true)
        {
        }

        /// <summary>
        /// newSite false leaves rows 0 to 2 empty for a subclass to fill.
        /// </summary>
        protected FrmNewSite(Form previousForm, bool newSite)
        {
            _previousForm = previousForm;
            lblTitle.Text = "新建网站";
            if (newSite)
            {
                txtSiteName = AddRow(0, "网站名称：", new TextBox { Text = "JALVINOScreen" });
                txtAddress = AddRow(1, "绑定地址：", new TextBox { Text = "*:8090" });
                txtPath = AddRow(2, "安装目录：", new TextBox());
            }
            txtDbAddress = AddRow(3, "数据库地址：", new TextBox { Text = "127.0.0.1" });
            txtDbName = AddRow(4, "数据库名称：", new TextBox());
            txtLoginName = AddRow(5, "登录名：", new TextBox { Text = "sa" });
            txtPassword = AddRow(6, "密码：", new TextBox { UseSystemPasswordChar = true });
            txtWeburl = AddRow(7, "系统网址：", new TextBox());
            // Going back re-shows the form that opened this one and closes this one.
            btnPrevious.Click += (s, e) => { _previousForm.Show(); Close(); };
            btnNext.Click += btnNext_Click;
        }

        /// <summary>
        /// Puts the label at x 60 and the input at x 200, three pixels higher than the label; row 3
        /// gives a label at y 112 and an input at y 109. It returns the same input so callers keep
        /// a typed reference.
        /// </summary>
        protected T AddRow<T>(int row, string label, T input) where T : Control
        {
            pnlMain.Controls.Add(new Label { Text = label, Location = new Point(60, 13 + row * 33), AutoSize = true, Font = new Font("微软雅黑", 10F) });
            input.Location = new Point(200, 10 + row * 33);
            input.Width = 380;
            pnlMain.Controls.Add(input);
            return input;
        }

        protected virtual string InstallType => "0";

        protected virtual WebSiteModel GetWebSite()
        {
            // Any blank site field returns null, which btnNext_Click reports as incomplete input.
            if (txtSiteName.Text.Trim() == "" || txtAddress.Text.Trim() == "" || txtPath.Text.Trim() == "")
                return null;
            return new WebSiteModel { WebSiteName = txtSiteName.Text.Trim(), ServerAddress = txtAddress.Text.Trim(), PhysicalPath = txtPath.Text.Trim() };
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            WebSiteModel webSite = GetWebSite();
            // The password and system URL may be blank; the password is kept untrimmed.
            if (webSite == null || txtDbAddress.Text.Trim() == "" || txtDbName.Text.Trim() == "" || txtLoginName.Text.Trim() == "")
            {
                MsgInfo.Information("请填写完整的站点和数据库信息！");
                return;
            }
            // The values go into the shared InstallConfig.Current rather than to FrmInstall
            // directly, so they are set before that form is created.
            InstallConfig.Current.InstallType = InstallType;
            InstallConfig.Current.WebSite = webSite;
            InstallConfig.Current.DbInfo = new DbInfoModel
            {
                DbAddress = txtDbAddress.Text.Trim(),
                DbName = txtDbName.Text.Trim(),
                LoginName = txtLoginName.Text.Trim(),
                Password = txtPassword.Text,
                Weburl = txtWeburl.Text.Trim()
            };
            FrmInstall fp = new FrmInstall(this);
            // This form is hidden, not closed, and ShowDialog blocks here until the install form
            // closes.
            this.Hide();
            fp.ShowDialog();
        }
    }
}
