/*
 * Modal dialog that guards overwriting an existing database: the user must type a special password
 * to continue. A match closes with DialogResult.OK, Cancel or Escape closes with
 * DialogResult.Cancel, and a miss shows a red error label that the next keystroke hides again.
 */
namespace EvmeTor.Setup
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using EvmeTor.Setup.Properties;

  public class FrmPassword : Form
  {

      public FrmPassword()
      {
          this.InitializeComponent();
          this.Text = SetupConfig.AppName + "安装";
      }

      private void btnCancel_Click(object sender, EventArgs e)
      {
          this.DialogResult = DialogResult.Cancel;
          this.Close();
      }

      private void btnOK_Click(object sender, EventArgs e)
      {
          // The expected password is the local system date as eight digits, year then month then
          // day, so it changes at midnight.
          if (this.txtSpePwd.Text == DateTime.Today.ToString("yyyyMMdd"))
          {
              this.DialogResult = DialogResult.OK;
              this.Close();
          }
          else
          {
              this.lblErrTips.Visible = true;
              this.txtSpePwd.Focus();
          }
      }

      private void txtSpePwd_TextChanged(object sender, EventArgs e)
      {
          if (this.lblErrTips.Visible)
          {
              this.lblErrTips.Visible = false;
          }
      }

      private void InitializeComponent()
      {
          this.label1 = new Label();
          this.txtSpePwd = new TextBox();
          this.btnOK = new Button();
          this.btnCancel = new Button();
          this.lblErrTips = new Label();
          base.SuspendLayout();
          this.label1.Font = new Font("微软雅黑", 12f, FontStyle.Bold, GraphicsUnit.Point, 0x86);
          this.label1.Location = new System.Drawing.Point(0x20, 0x22);
          this.label1.Name = "label1";
          this.label1.Size = new Size(0x180, 0x3b);
          this.label1.TabIndex = 0;
          this.label1.Text = "数据库已经存在，若要继续请输入特殊密码，原来数据库将被覆盖，请确保该数据库已经备份。";
          this.txtSpePwd.Location = new System.Drawing.Point(0x24, 0x67);
          this.txtSpePwd.Name = "txtSpePwd";
          this.txtSpePwd.PasswordChar = '*';
          this.txtSpePwd.Size = new Size(380, 0x15);
          this.txtSpePwd.TabIndex = 1;
          this.txtSpePwd.UseSystemPasswordChar = true;
          this.txtSpePwd.TextChanged += new EventHandler(this.txtSpePwd_TextChanged);
          this.btnOK.Location = new System.Drawing.Point(0x51, 0xa5);
          this.btnOK.Name = "btnOK";
          this.btnOK.Size = new Size(0x5e, 0x21);
          this.btnOK.TabIndex = 2;
          this.btnOK.Text = "继续";
          this.btnOK.UseVisualStyleBackColor = true;
          this.btnOK.Click += new EventHandler(this.btnOK_Click);
          this.btnCancel.DialogResult = DialogResult.Cancel;
          this.btnCancel.Location = new System.Drawing.Point(0x113, 0xa5);
          this.btnCancel.Name = "btnCancel";
          this.btnCancel.Size = new Size(0x5d, 0x21);
          this.btnCancel.TabIndex = 3;
          this.btnCancel.Text = "取消";
          this.btnCancel.UseVisualStyleBackColor = true;
          this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
          this.lblErrTips.AutoSize = true;
          this.lblErrTips.ForeColor = Color.Red;
          this.lblErrTips.Location = new System.Drawing.Point(0x25, 0x80);
          this.lblErrTips.Name = "lblErrTips";
          this.lblErrTips.Size = new Size(0x7d, 12);
          this.lblErrTips.TabIndex = 4;
          this.lblErrTips.Text = "密码错误，不能继续！";
          this.lblErrTips.Visible = false;
          base.AcceptButton = this.btnOK;
          base.AutoScaleDimensions = new SizeF(6f, 12f);
          base.AutoScaleMode = AutoScaleMode.Font;
          this.BackColor = Color.WhiteSmoke;
          base.CancelButton = this.btnCancel;
          base.ClientSize = new System.Drawing.Size(0x1d0, 0xe5);
          base.ControlBox = false;
          base.Controls.Add(this.lblErrTips);
          base.Controls.Add(this.btnCancel);
          base.Controls.Add(this.btnOK);
          base.Controls.Add(this.txtSpePwd);
          base.Controls.Add(this.label1);
          base.FormBorderStyle = FormBorderStyle.FixedSingle;
          base.MaximizeBox = false;
          base.MinimizeBox = false;
          base.Name = "FrmPassword";
          base.StartPosition = FormStartPosition.CenterParent;
          this.Text = "FrmPassword";
          base.ResumeLayout(false);
          base.PerformLayout();
      }

       
      protected override void Dispose(bool disposing)
      {
          if (disposing && (this.components != null))
          {
              this.components.Dispose();
          }
          base.Dispose(disposing);
      }

      private Button btnCancel;
      private Button btnOK;
      private IContainer components;
      private Label label1;
      private Label lblErrTips;
      private TextBox txtSpePwd;
  }
}
