/*
 * Borderless, topmost progress popup for an install step. A caller builds it with a parent form
 * and calls start to set the bar maximum and launch a repeating two-second thread-pool timer that
 * nudges the bar forward. showEx shows the popup through the parent's message loop, and reportInfo
 * sends status text. Finally completed fills the bar and closes the form one second later. Work
 * from other threads reaches the controls through BeginInvoke.
 */
namespace EvmeTor.Setup
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Timers;
  using System.Windows.Forms;
  using EvmeTor.Setup.Properties;

  public class FrmProgress : Form
  {
      /// <summary>
      /// Created by completed for the single delayed close, then disposed and set back to null.
      /// </summary>
      private System.Windows.Forms.Timer _timer = null;
      private System.Timers.Timer _ptimr;
      private Form _parent;
      private IContainer components;
      private ProgressBar progressBar1;
      private Button btnExit;
      private Label lblTitle;
      private Label label2;
      private Label lblTip;
      private PictureBox pictureBox1;

      public FrmProgress(Form frm)
      {
          this._parent = frm;
          this.InitializeComponent();
      }

      public FrmProgress start(int max)
      {
          base.TopMost = true;
          this.progressBar1.Maximum = max;
          this.progressBar1.Value = 0;
          this._ptimr = new System.Timers.Timer();
          this._ptimr.AutoReset = true;
          this._ptimr.Interval = 0x7d0;
          this._ptimr.Elapsed += new ElapsedEventHandler(this._ptimr_Tick);
          this._ptimr.Enabled = true;
          this._ptimr.Start();
          return this;
      }

      private void _ptimr_Tick(object sender, ElapsedEventArgs e)
      {
          base.BeginInvoke(new Action(() =>
          {
              // Next(2) returns 0 or 1, and the bar is capped one below Maximum; with Maximum 10
              // and Value 9, 9 + 1 >= 10 keeps it at 9, so only completed fills it.
              int num = new Random().Next(2);
              this.progressBar1.Value = (this.progressBar1.Value + num) >= this.progressBar1.Maximum ? (this.progressBar1.Maximum - 1) : (this.progressBar1.Value + num);
          }));
      }

      public void reportInfo(string info = "")
      {
          base.BeginInvoke(new Action(() =>
          {
              if (!string.IsNullOrEmpty(info))
              {
                  this.lblTip.Text = info;
              }
              // A full bar, which only completed produces, replaces any status text with the
              // success message.
              if (this.progressBar1.Value >= this.progressBar1.Maximum)
              {
                  this.lblTip.Text = "成功！";
              }
          }));
      }

      public void showEx()
      {
          this._parent.BeginInvoke(new Func<Form, string>(frm =>
          {
              frm.Show();
              frm.TopMost = true;
              return "";
          }), new object[] { this });
      }

      /// <summary>
      /// Needs start to have run first, because it stops the timer created there.
      /// </summary>
      public void completed()
      {
          this.progressBar1.Value = this.progressBar1.Maximum;
          this._ptimr.Stop();
          this._timer = new System.Windows.Forms.Timer();
          this._timer.Tick += new EventHandler(this._timer_Tick);
          this._timer.Interval = 0x3e8;
          this._timer.Start();
      }

      private void _timer_Tick(object sender, EventArgs e)
      {
          // Stopping first makes this tick run once; errors from Close are ignored and the timer
          // is always disposed.
          this._timer.Stop();
          try
          {
              base.Close();
          }
          catch
          {
          }
          finally
          {
              if (this._timer != null)
              {
                  this._timer.Dispose();
                  this._timer = null;
              }
          }
      }

      private void btnExit_Click(object sender, EventArgs e)
      {
          base.Close();
      }

      protected override void Dispose(bool disposing)
      {
          if (disposing && (this.components != null))
          {
              this.components.Dispose();
          }
          base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
          progressBar1 = new ProgressBar();
          btnExit = new Button();
          lblTitle = new Label();
          label2 = new Label();
          lblTip = new Label();
          pictureBox1 = new PictureBox();
          ((ISupportInitialize)pictureBox1).BeginInit();
          SuspendLayout();
          progressBar1.Location = new System.Drawing.Point(6, 29);
          progressBar1.Name = "progressBar1";
          progressBar1.Size = new System.Drawing.Size(358, 20);
          progressBar1.TabIndex = 0;
          btnExit.Location = new System.Drawing.Point(287, 54);
          btnExit.Name = "btnExit";
          btnExit.Size = new System.Drawing.Size(78, 23);
          btnExit.TabIndex = 1;
          btnExit.Text = "关闭(ESC)";
          btnExit.UseVisualStyleBackColor = true;
          btnExit.Visible = false;
          btnExit.Click += new EventHandler(btnExit_Click);
          lblTitle.BackColor = Color.DodgerBlue;
          lblTitle.Dock = DockStyle.Top;
          lblTitle.Font = new Font("宋体", 9f, FontStyle.Bold, GraphicsUnit.Point, 134);
          lblTitle.ForeColor = Color.White;
          lblTitle.Location = new System.Drawing.Point(0, 0);
          lblTitle.Margin = new Padding(0);
          lblTitle.Name = "lblTitle";
          lblTitle.Size = new System.Drawing.Size(370, 20);
          lblTitle.TabIndex = 2;
          lblTitle.Text = "IIS系统配置组件安装";
          lblTitle.TextAlign = ContentAlignment.MiddleLeft;
          label2.AutoSize = true;
          label2.Font = new Font("宋体", 9f, FontStyle.Bold, GraphicsUnit.Point, 134);
          label2.ForeColor = Color.Blue;
          label2.Location = new System.Drawing.Point(6, 59);
          label2.Name = "label2";
          label2.Size = new System.Drawing.Size(0x2c, 12);
          label2.TabIndex = 3;
          label2.Text = "提示：";
          lblTip.AutoSize = true;
          lblTip.Location = new System.Drawing.Point(0x25, 0x3b);
          lblTip.Name = "lblTip";
          lblTip.Size = new System.Drawing.Size(0xdd, 12);
          lblTip.TabIndex = 4;
          lblTip.Text = "产品安装后建议重启系统使安装组件生效";
          pictureBox1.BackColor = Color.Transparent;
          pictureBox1.BackgroundImageLayout = ImageLayout.Center;
          pictureBox1.Image = Resources.Close;
          pictureBox1.Location = new System.Drawing.Point(0x157, 0);
          pictureBox1.Name = "pictureBox1";
          pictureBox1.Size = new System.Drawing.Size(20, 20);
          pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
          pictureBox1.TabIndex = 5;
          pictureBox1.TabStop = false;
          pictureBox1.Visible = false;
          AutoScaleDimensions = new SizeF(6f, 12f);
          AutoScaleMode = AutoScaleMode.Font;
          BackColor = Color.White;
          ClientSize = new System.Drawing.Size(370, 0x52);
          ControlBox = false;
          Controls.Add(pictureBox1);
          Controls.Add(lblTip);
          Controls.Add(label2);
          Controls.Add(lblTitle);
          Controls.Add(btnExit);
          Controls.Add(progressBar1);
          DoubleBuffered = true;
          FormBorderStyle = FormBorderStyle.None;
          MaximizeBox = false;
          MinimizeBox = false;
          Name = "FrmProgress";
          ShowIcon = false;
          ShowInTaskbar = false;
          StartPosition = FormStartPosition.CenterScreen;
          TopMost = true;
          base.Click += new EventHandler(btnExit_Click);
          ((ISupportInitialize)pictureBox1).EndInit();
          base.ResumeLayout(false);
          base.PerformLayout();
      }
  }
}
