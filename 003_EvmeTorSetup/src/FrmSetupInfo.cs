/*
 * Final setup screen, derived from FrmBase, that summarizes what was installed. On Load it fills a
 * multiline text box from SetupConfig. When a product was installed, this covers the customer and
 * database names and the default login. When only the database was installed, it gives
 * database-only details. The same text is then written as a UTF-8 log file on the user's desktop,
 * and the exit button ends the application.
 */
namespace EvmeTor.Setup
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    public class FrmSetupInfo : FrmBase
    {
        
        public FrmSetupInfo()
        {
            this.InitializeComponent();
        }
        
        private void btnFinish_Click(object sender, EventArgs e)
        {
            // Exit ends the whole application, not only this form.
            Application.Exit();
        }

        private void DisplayMessage()
        {
            // Clearing first keeps a repeated call from stacking the summary twice.
            this.txtInfo.Clear();
            // The product branch wins when both flags are set; with neither set, only the desktop
            // note below is written.
            if (SetupConfig.IsInstallProduct)
            {
                this.txtInfo.AppendText(string.Format("安装信息如下：{0}{0}", Environment.NewLine));
                this.txtInfo.AppendText(string.Format("安装注册的商户名称：{0}{1}", SetupConfig.CustomerName, Environment.NewLine));
                this.txtInfo.AppendText(string.Format("安装注册的数据库名称：{0}{1}", SetupConfig.DBName, Environment.NewLine));
                this.txtInfo.AppendText(string.Format("系统默认登陆用户名：0000，密码：0000  {0}{1}", Environment.NewLine, Environment.NewLine));
            }
            else if (SetupConfig.IsInstallDB)
            {
                this.txtInfo.AppendText(string.Format("安装信息如下：{0}{0}", Environment.NewLine));
                this.txtInfo.AppendText(string.Format("安装的数据库为：{0}{1}", SetupConfig.DBName, Environment.NewLine));
                this.txtInfo.AppendText(string.Format("注：当前仅安装了数据库，未安装总部系统！！！{0}", Environment.NewLine));
            }
            // The name embeds DBName, and WriteAllText replaces any earlier log of the same name.
            string fname = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), $"汇食客_{SetupConfig.DBName}安装信息.log");

            // Appended before the write, so the saved file includes this note as well.
            this.txtInfo.AppendText($"{Environment.NewLine}安装信息文件保存在桌面！");
            File.WriteAllText(fname, this.txtInfo.Text, Encoding.UTF8);

        }

        private void FrmSetupInfo_Load(object sender, EventArgs e)
        {
            this.DisplayMessage();
        }
        
        private void InitializeComponent()
        {
            this.txtInfo = new TextBox();
            this.btnFinish = new Button();
            ((ISupportInitialize)this.picCloser).BeginInit();
            base.SuspendLayout();
            this.txtInfo.Font = new Font("微软雅黑", 12f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.txtInfo.Location = new System.Drawing.Point(30, 0x97);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.Size = new Size(690, 260);
            this.txtInfo.TabIndex = 1;
            this.btnFinish.BackColor = Color.White;
            this.btnFinish.FlatStyle = FlatStyle.Flat;
            this.btnFinish.Font = new Font("微软雅黑", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.btnFinish.ForeColor = Color.DeepSkyBlue;
            this.btnFinish.Location = new System.Drawing.Point(0x241, 0x1a1);
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.Size = new Size(0x8f, 0x26);
            this.btnFinish.TabIndex = 9;
            this.btnFinish.Text = "退出";
            this.btnFinish.UseVisualStyleBackColor = false;
            this.btnFinish.Click += new EventHandler(this.btnFinish_Click);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(0x2e8, 0x1cd);
            base.Controls.Add(this.btnFinish);
            base.Controls.Add(this.txtInfo);
            base.Name = "FrmSetupInfo";
            this.Text = "FrmSetupInfo";
            base.Load += new EventHandler(this.FrmSetupInfo_Load);
            base.Controls.SetChildIndex(this.txtInfo, 0);
            base.Controls.SetChildIndex(this.btnFinish, 0);
            ((ISupportInitialize)this.picCloser).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
        
        private void SaveMerchantInfo()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Title = "";
            dialog.FileName = SetupConfig.DBName;
            dialog.InitialDirectory = @"C:\";
            dialog.Filter = "文本文件|*.txt";
            if (dialog.ShowDialog() != DialogResult.Cancel)
            {
                string filename = dialog.FileName;
                if (filename != "")
                {
                    using (FileStream stream = new FileStream(filename, FileMode.Create, FileAccess.Write))
                    {
                        byte[] buffer = Encoding.Default.GetBytes(this.txtInfo.Text);
                        stream.Write(buffer, 0, buffer.Length);
                        MessageBox.Show("保存成功");
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;
        private Button btnFinish;
        private TextBox txtInfo;
    }
}
