/*
 * Borderless must-read screen shown during setup: an embedded browser loads a remote notice page
 * while the confirm button stays disabled through a countdown. Load centres the button and starts
 * a one-second timer, and each tick lowers readtime until the button is enabled. Clicking it
 * records SetupConfig.ReadAlready and closes the form.
 */
namespace EvmeTor.Setup
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.IO;
  using System.Windows.Forms;
  using EvmeTor.Setup.Properties;

  public class FrmReadInfo : Form
  {
      private IContainer components;
      private Panel panel1;
      private Button btnStart;
      private WebBrowser webBrowser1;
      private Timer timer1;
      private Label lbTitle;
      private Panel panel2;
      /// <summary>
      /// Countdown in seconds; from 5 the caption shows 5, then 4 down to 1, and the fifth tick
      /// enables the button.
      /// </summary>
      private int readtime = 5;

      public FrmReadInfo()
      {
          this.InitializeComponent();
          this.webBrowser1.Url = new Uri("http://www.vendor-shop.example/WxService/c/installref");
          this.webBrowser1.Refresh();
          this.lbTitle.BackgroundImage = this.lbTitle.Image;
          this.lbTitle.BackgroundImageLayout = ImageLayout.Stretch;
          this.btnStart.Text = string.Format("确定({0}秒)", this.readtime);
          this.btnStart.Enabled = false;
          string steuptip = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "安装必读.html");
      }

      private void btnStart_Click(object sender, EventArgs e)
      {
          SetupConfig.ReadAlready = true;
          // Reading is recorded in SetupConfig.ReadAlready; the dialog result itself is Cancel.
          this.DialogResult = DialogResult.Cancel;
          this.Close();
      }

      private void FrmReadInfo_Load(object sender, EventArgs e)
      {
          // Centres the button horizontally in the bottom panel: at design size (950 - 157) / 2 =
          // 396.
          this.btnStart.Location = new System.Drawing.Point((this.panel2.Width - this.btnStart.Width) / 2, this.btnStart.Location.Y);
          this.timer1.Enabled = true;
      }

      private void timer1_Tick(object sender, EventArgs e)
      {
          this.readtime--;
          if (this.readtime > 0)
          {
              this.btnStart.Text = string.Format("确定({0}秒)", this.readtime);
          }
          else
          {
              this.btnStart.Text = string.Format("确定", new object[0]);
              this.btnStart.Enabled = true;
          }
      }

      private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
      {
          // Each completed load hides every div whose outer HTML contains fixed-tool-bar by giving
          // it an inline display:none style.
          HtmlElementCollection elementsByTagName = this.webBrowser1.Document.GetElementsByTagName("div");
          if (elementsByTagName.Count > 0)
          {
              foreach (HtmlElement element in elementsByTagName)
              {
                  if (element.OuterHtml.Contains("fixed-tool-bar"))
                  {
                      element.Style = "display:none";
                  }
              }
          }
      }

      private void Window_Error(object sender, HtmlElementErrorEventArgs e)
      {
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
          this.components = new System.ComponentModel.Container();
          this.panel1 = new Panel();
          this.webBrowser1 = new WebBrowser();
          this.panel2 = new Panel();
          this.btnStart = new Button();
          this.timer1 = new Timer(this.components);
          this.lbTitle = new Label();
          this.panel1.SuspendLayout();
          this.panel2.SuspendLayout();
          base.SuspendLayout();
          this.panel1.Controls.Add(this.webBrowser1);
          this.panel1.Controls.Add(this.panel2);
          this.panel1.Dock = DockStyle.Fill;
          this.panel1.Location = new System.Drawing.Point(0, 0x2d);
          this.panel1.Name = "panel1";
          this.panel1.Size = new System.Drawing.Size(950, 0x28f);
          this.panel1.TabIndex = 1;
          this.webBrowser1.Dock = DockStyle.Fill;
          this.webBrowser1.Location = new System.Drawing.Point(0, 0);
          this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
          this.webBrowser1.Name = "webBrowser1";
          this.webBrowser1.ScriptErrorsSuppressed = true;
          this.webBrowser1.Size = new System.Drawing.Size(950, 610);
          this.webBrowser1.TabIndex = 11;
          this.webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.webBrowser1_DocumentCompleted);
          this.panel2.Controls.Add(this.btnStart);
          this.panel2.Dock = DockStyle.Bottom;
          this.panel2.Location = new System.Drawing.Point(0, 0x262);
          this.panel2.Name = "panel2";
          this.panel2.Size = new System.Drawing.Size(950, 45);
          this.panel2.TabIndex = 12;
          this.btnStart.BackColor = Color.White;
          this.btnStart.FlatStyle = FlatStyle.Flat;
          this.btnStart.Font = new Font("微软雅黑", 12f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
          this.btnStart.ForeColor = Color.DeepSkyBlue;
          this.btnStart.Location = new System.Drawing.Point(0x192, 3);
          this.btnStart.Name = "btnStart";
          this.btnStart.Size = new System.Drawing.Size(0x9d, 0x26);
          this.btnStart.TabIndex = 9;
          this.btnStart.Text = "确定";
          this.btnStart.UseVisualStyleBackColor = false;
          this.btnStart.Click += new EventHandler(this.btnStart_Click);
          this.timer1.Interval = 0x3e8;
          this.timer1.Tick += new EventHandler(this.timer1_Tick);
          this.lbTitle.BackColor = Color.White;
          this.lbTitle.Dock = DockStyle.Top;
          this.lbTitle.Font = new Font("微软雅黑", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0x86);
          this.lbTitle.ForeColor = Color.White;
          this.lbTitle.Image = Resources.Title_bar;
          this.lbTitle.Location = new System.Drawing.Point(0, 0);
          this.lbTitle.Name = "lbTitle";
          this.lbTitle.Size = new System.Drawing.Size(950, 0x2d);
          this.lbTitle.TabIndex = 12;
          this.lbTitle.Text = "安装必读";
          this.lbTitle.TextAlign = ContentAlignment.MiddleCenter;
          base.AutoScaleDimensions = new SizeF(6f, 12f);
          base.AutoScaleMode = AutoScaleMode.Font;
          this.BackColor = Color.WhiteSmoke;
          base.ClientSize = new System.Drawing.Size(950, 700);
          base.ControlBox = false;
          base.Controls.Add(this.panel1);
          base.Controls.Add(this.lbTitle);
          base.FormBorderStyle = FormBorderStyle.None;
          base.Name = "FrmReadInfo";
          base.ShowIcon = false;
          base.ShowInTaskbar = false;
          base.StartPosition = FormStartPosition.CenterScreen;
          base.Load += new EventHandler(this.FrmReadInfo_Load);
          this.panel1.ResumeLayout(false);
          this.panel2.ResumeLayout(false);
          base.ResumeLayout(false);
      }
      
  }



}
