using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EVMETOR.Win.Controls;

namespace EVMETOR.ServerManagement.UC
{
    partial class UCHome2
    {
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.panHome2 = new Panel();
            this.panDetail = new Panel();
            this.flowDetail = new FlowLayoutPanel();
            this.pBar = new ProgressBar();
            this.lbCurrentCheck = new Label();
            this.label1 = new Label();
            this._backgroundWorker = new BackgroundWorker();
            this.btnRetry = new ButtonForPos();
            this.btnAction = new ButtonForPos();
            this.loading = new PictureBox();
            this.panHome2.SuspendLayout();
            this.panDetail.SuspendLayout();
            ((ISupportInitialize)(this.btnRetry)).BeginInit();
            ((ISupportInitialize)(this.btnAction)).BeginInit();
            ((ISupportInitialize)(this.loading)).BeginInit();
            this.SuspendLayout();
            // 
            // panHome2
            // 
            this.panHome2.Controls.Add(this.btnRetry);
            this.panHome2.Controls.Add(this.btnAction);
            this.panHome2.Controls.Add(this.panDetail);
            this.panHome2.Controls.Add(this.pBar);
            this.panHome2.Controls.Add(this.lbCurrentCheck);
            this.panHome2.Controls.Add(this.label1);
            this.panHome2.Controls.Add(this.loading);
            this.panHome2.Dock = DockStyle.Fill;
            this.panHome2.Location = new Point(0, 0);
            this.panHome2.Name = "panHome2";
            this.panHome2.Size = new Size(1024, 563);
            this.panHome2.TabIndex = 2;
            // 
            // panDetail
            // 
            this.panDetail.Controls.Add(this.flowDetail);
            this.panDetail.Location = new Point(171, 118);
            this.panDetail.Name = "panDetail";
            this.panDetail.Size = new Size(763, 422);
            this.panDetail.TabIndex = 7;
            // 
            // flowDetail
            // 
            this.flowDetail.AutoScroll = true;
            this.flowDetail.Dock = DockStyle.Fill;
            this.flowDetail.Location = new Point(0, 0);
            this.flowDetail.Margin = new Padding(5);
            this.flowDetail.Name = "flowDetail";
            this.flowDetail.Size = new Size(763, 422);
            this.flowDetail.TabIndex = 0;
            // 
            // pBar
            // 
            this.pBar.Location = new Point(234, 77);
            this.pBar.Name = "pBar";
            this.pBar.Size = new Size(563, 35);
            this.pBar.TabIndex = 6;
            this.pBar.Value = 30;
            // 
            // lbCurrentCheck
            // 
            this.lbCurrentCheck.AutoSize = true;
            this.lbCurrentCheck.Font = new Font("微软雅黑", 13F);
            this.lbCurrentCheck.Location = new Point(430, 25);
            this.lbCurrentCheck.Name = "lbCurrentCheck";
            this.lbCurrentCheck.Size = new Size(118, 24);
            this.lbCurrentCheck.TabIndex = 5;
            this.lbCurrentCheck.Text = "许可服务状态";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("微软雅黑", 13F);
            this.label1.Location = new Point(293, 25);
            this.label1.Name = "label1";
            this.label1.Size = new Size(136, 24);
            this.label1.TabIndex = 4;
            this.label1.Text = "正在进行体检：";
            // 
            // btnRetry
            // 
            this.btnRetry.BackColor = Color.Transparent;
            this.btnRetry.CoExist = false;
            this.btnRetry.DownFont = new Font("微软雅黑", 13F);
            this.btnRetry.ForeColor = Color.FromArgb(32, 32, 32);
            this.btnRetry.ImageBak = null;
            this.btnRetry.ImageOpen = null;
            this.btnRetry.ImageRelation = TextImageRelation.ImageBeforeText;
            this.btnRetry.ImageTextSpacing = 0;
            this.btnRetry.IsBorderShow = false;
            this.btnRetry.IsBorderSplit = false;
            this.btnRetry.IsDirection = false;
            this.btnRetry.IsDrawBorder = true;
            this.btnRetry.IsGrass = false;
            this.btnRetry.IsLocked = false;
            this.btnRetry.IsPDTable = false;
            this.btnRetry.IsShowNum = false;
            this.btnRetry.IsShowPrint = false;
            this.btnRetry.IsShowStr = false;
            this.btnRetry.IsSumTable = false;
            this.btnRetry.Location = new Point(821, 16);
            this.btnRetry.MyFont = new Font("微软雅黑", 15F);
            this.btnRetry.MyForeColor = Color.Empty;
            this.btnRetry.MyText = "重新检测";
            this.btnRetry.MyUpTextMenu = false;
            this.btnRetry.MyUpTextPos = false;
            this.btnRetry.Name = "btnRetry";
            this.btnRetry.NumValue = null;
            this.btnRetry.PDTableText = null;
            this.btnRetry.Selected = false;
            this.btnRetry.Size = new Size(113, 45);
            this.btnRetry.SplitColor = Color.Empty;
            this.btnRetry.StrValue = null;
            this.btnRetry.TabIndex = 9;
            this.btnRetry.TableText = null;
            this.btnRetry.TabStop = false;
            this.btnRetry.Tag1 = null;
            this.btnRetry.UpFont = new Font("微软雅黑", 10F);
            this.btnRetry.Visible = false;
            this.btnRetry.Click += new System.EventHandler(this.btnRetry_Click);
            // 
            // btnAction
            // 
            this.btnAction.BackColor = Color.Transparent;
            this.btnAction.CoExist = false;
            this.btnAction.DownFont = new Font("微软雅黑", 13F);
            this.btnAction.ForeColor = Color.FromArgb(32, 32, 32);
            this.btnAction.ImageBak = null;
            this.btnAction.ImageOpen = null;
            this.btnAction.ImageRelation = TextImageRelation.ImageBeforeText;
            this.btnAction.ImageTextSpacing = 0;
            this.btnAction.IsBorderShow = false;
            this.btnAction.IsBorderSplit = false;
            this.btnAction.IsDirection = false;
            this.btnAction.IsDrawBorder = true;
            this.btnAction.IsGrass = false;
            this.btnAction.IsLocked = false;
            this.btnAction.IsPDTable = false;
            this.btnAction.IsShowNum = false;
            this.btnAction.IsShowPrint = false;
            this.btnAction.IsShowStr = false;
            this.btnAction.IsSumTable = false;
            this.btnAction.Location = new Point(684, 16);
            this.btnAction.MyFont = new Font("微软雅黑", 15F);
            this.btnAction.MyForeColor = Color.Empty;
            this.btnAction.MyText = "取消";
            this.btnAction.MyUpTextMenu = false;
            this.btnAction.MyUpTextPos = false;
            this.btnAction.Name = "btnAction";
            this.btnAction.NumValue = null;
            this.btnAction.PDTableText = null;
            this.btnAction.Selected = false;
            this.btnAction.Size = new Size(113, 45);
            this.btnAction.SplitColor = Color.Empty;
            this.btnAction.StrValue = null;
            this.btnAction.TabIndex = 8;
            this.btnAction.TableText = null;
            this.btnAction.TabStop = false;
            this.btnAction.Tag1 = null;
            this.btnAction.UpFont = new Font("微软雅黑", 10F);
            this.btnAction.Click += new System.EventHandler(this.btnAction_Click);
            // 
            // loading
            // 
            this.loading.BackColor = Color.Transparent;
            this.loading.Image = global::EVMETOR.ServerManagement.Properties.Resources.load;
            this.loading.Location = new Point(247, 19);
            this.loading.Name = "loading";
            this.loading.Size = new Size(34, 36);
            this.loading.SizeMode = PictureBoxSizeMode.StretchImage;
            this.loading.TabIndex = 3;
            this.loading.TabStop = false;
            // 
            // UCHome2
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panHome2);
            this.Name = "UCHome2";
            this.Size = new Size(1024, 563);
            this.panHome2.ResumeLayout(false);
            this.panHome2.PerformLayout();
            this.panDetail.ResumeLayout(false);
            ((ISupportInitialize)(this.btnRetry)).EndInit();
            ((ISupportInitialize)(this.btnAction)).EndInit();
            ((ISupportInitialize)(this.loading)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Panel panHome2;
        private ButtonForPos btnAction;
        private Panel panDetail;
        private FlowLayoutPanel flowDetail;
        private ProgressBar pBar;
        private Label lbCurrentCheck;
        private Label label1;
        private PictureBox loading;
        private BackgroundWorker _backgroundWorker;
        private ButtonForPos btnRetry;
    }
}
