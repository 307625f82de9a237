/*
 * Wizard page that collects the SQL Server address, login and target database name, tests the
 * connection and checks whether that database exists, then opens the install form. Previous closes
 * this page and shows the form that opened it again. When the database is to be installed and
 * already exists, FrmPassword must return OK before moving on. Only after that are DBName and the
 * title stored in SetupConfig.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace EvmeTor.Setup
{
    /// <summary>
    /// 数据库连接测试：连上后记下数据库名；要装的数据库已存在时先过特殊密码
    /// </summary>
    public class FrmDBInfo : FrmBase
    {
        /// <summary>
        /// The page to show again when Previous is clicked.
        /// </summary>
        private Form _frm;
        private TextBox txtServer = new TextBox { Location = new Point(200, 20), Width = 300, Text = "127.0.0.1" };
        private TextBox txtUser = new TextBox { Location = new Point(200, 70), Width = 300, Text = "sa" };
        private TextBox txtPwd = new TextBox { Location = new Point(200, 120), Width = 300, UseSystemPasswordChar = true };
        private TextBox txtDBName = new TextBox { Location = new Point(200, 170), Width = 300 };

        public FrmDBInfo(Form frm)
        {
            _frm = frm;
            Text = SetupConfig.AppName + "安装";
            pnlMain.Font = new Font("微软雅黑", 12F);
            string[] labels = { "数据库服务器：", "用户名：", "密码：", "数据库名称：" };
            for (int i = 0; i < labels.Length; i++)
                pnlMain.Controls.Add(new Label { Text = labels[i], Location = new Point(60, 23 + i * 50), AutoSize = true });
            pnlMain.Controls.AddRange(new Control[] { txtServer, txtUser, txtPwd, txtDBName });
            btnPrevious.Click += (s, e) => { Close(); _frm.Show(); };
            btnNext.Click += btnNext_Click;
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtDBName.Text))
            {
                MessageBox.Show("请输入数据库名称", "提示");
                return;
            }
            SISqlServer.ServerName = txtServer.Text.Trim();
            SISqlServer.SAUser = txtUser.Text.Trim();
            // Unlike the server and user names, the password is not trimmed, so leading or
            // trailing spaces stay part of it.
            SISqlServer.SAPassword = txtPwd.Text;
            bool dbExists;
            try
            {
                string version = SISqlServer.GetServerVersion(false);
                SILogger.WriteLog("数据库版本：" + version);
                // db_id returns NULL for an unknown name, which ExecuteScalar hands back as
                // DBNull.Value; any other value means the database exists.
                dbExists = SIDBHelper.GetSingle("select db_id(@name)", new SqlParameter("@name", txtDBName.Text.Trim())) != DBNull.Value;
            }
            catch (Exception ex)
            {
                SILogger.WriteLog("数据库连接失败：" + ex.Message);
                MessageBox.Show("数据库连接失败：" + ex.Message, "错误");
                return;
            }
            if (SetupConfig.IsInstallDB && dbExists && new FrmPassword().ShowDialog(this) != DialogResult.OK)
                return;
            SetupConfig.DBName = txtDBName.Text.Trim();
            SetupConfig.title = "安装";
            // Hide instead of Close keeps this form alive while FrmInstall runs modally.
            Hide();
            new FrmInstall(true).ShowDialog();
        }
    }
}
