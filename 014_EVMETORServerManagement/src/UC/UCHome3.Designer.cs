namespace EVMETOR.ServerManagement.UC
{
    partial class UCHome3
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.panHome2 = new System.Windows.Forms.Panel();
            this.tpHome3 = new System.Windows.Forms.TableLayoutPanel();
            this.panDetail = new System.Windows.Forms.Panel();
            this.panbar = new System.Windows.Forms.Panel();
            this.tpbar1 = new System.Windows.Forms.TableLayoutPanel();
            this.pRepair = new System.Windows.Forms.Panel();
            this.btnAction = new EVMETOR.Win.Controls.ButtonForPos();
            this.pBar = new System.Windows.Forms.ProgressBar();
            this.pCheck = new System.Windows.Forms.Panel();
            this.tpbar2 = new System.Windows.Forms.TableLayoutPanel();
            this.lbFinish = new System.Windows.Forms.Label();
            this.pbar2 = new System.Windows.Forms.Panel();
            this.lbPer = new System.Windows.Forms.Label();
            this.lbCurrentCheck = new System.Windows.Forms.Label();
            this._backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.btnBack = new System.Windows.Forms.Label();
            this.panHome2.SuspendLayout();
            this.tpHome3.SuspendLayout();
            this.panbar.SuspendLayout();
            this.tpbar1.SuspendLayout();
            this.pRepair.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnAction)).BeginInit();
            this.pCheck.SuspendLayout();
            this.tpbar2.SuspendLayout();
            this.pbar2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panHome2
            // 
            this.panHome2.Controls.Add(this.tpHome3);
            this.panHome2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panHome2.Location = new System.Drawing.Point(0, 0);
            this.panHome2.Name = "panHome2";
            this.panHome2.Size = new System.Drawing.Size(1024, 563);
            this.panHome2.TabIndex = 2;
            // 
            // tpHome3
            // 
            this.tpHome3.ColumnCount = 1;
            this.tpHome3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tpHome3.Controls.Add(this.panDetail, 0, 1);
            this.tpHome3.Controls.Add(this.panbar, 0, 0);
            this.tpHome3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tpHome3.Location = new System.Drawing.Point(0, 0);
            this.tpHome3.Name = "tpHome3";
            this.tpHome3.RowCount = 2;
            this.tpHome3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tpHome3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 75F));
            this.tpHome3.Size = new System.Drawing.Size(1024, 563);
            this.tpHome3.TabIndex = 0;
            // 
            // panDetail
            // 
            this.panDetail.BackColor = System.Drawing.Color.White;
            this.panDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panDetail.Location = new System.Drawing.Point(20, 160);
            this.panDetail.Margin = new System.Windows.Forms.Padding(20);
            this.panDetail.Name = "panDetail";
            this.panDetail.Size = new System.Drawing.Size(984, 383);
            this.panDetail.TabIndex = 1;
            // 
            // panbar
            // 
            this.panbar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(245)))), ((int)(((byte)(242)))));
            this.panbar.Controls.Add(this.tpbar1);
            this.panbar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panbar.Location = new System.Drawing.Point(0, 0);
            this.panbar.Margin = new System.Windows.Forms.Padding(0);
            this.panbar.Name = "panbar";
            this.panbar.Size = new System.Drawing.Size(1024, 140);
            this.panbar.TabIndex = 0;
            // 
            // tpbar1
            // 
            this.tpbar1.BackColor = System.Drawing.Color.Transparent;
            this.tpbar1.ColumnCount = 2;
            this.tpbar1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tpbar1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tpbar1.Controls.Add(this.pRepair, 1, 0);
            this.tpbar1.Controls.Add(this.pBar, 0, 1);
            this.tpbar1.Controls.Add(this.pCheck, 0, 0);
            this.tpbar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tpbar1.Location = new System.Drawing.Point(0, 0);
            this.tpbar1.Name = "tpbar1";
            this.tpbar1.RowCount = 2;
            this.tpbar1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tpbar1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tpbar1.Size = new System.Drawing.Size(1024, 140);
            this.tpbar1.TabIndex = 0;
            // 
            // pRepair
            // 
            this.pRepair.Controls.Add(this.btnBack);
            this.pRepair.Controls.Add(this.btnAction);
            this.pRepair.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pRepair.Location = new System.Drawing.Point(614, 0);
            this.pRepair.Margin = new System.Windows.Forms.Padding(0);
            this.pRepair.Name = "pRepair";
            this.pRepair.Size = new System.Drawing.Size(410, 130);
            this.pRepair.TabIndex = 9;
            // 
            // btnAction
            // 
            this.btnAction.BackColor = System.Drawing.Color.Transparent;
            this.btnAction.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnAction.BeginColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnAction.CoExist = false;
            this.btnAction.DownFont = new System.Drawing.Font("微软雅黑", 20F);
            this.btnAction.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.btnAction.ImageBak = null;
            this.btnAction.ImageOpen = null;
            this.btnAction.ImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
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
            this.btnAction.Location = new System.Drawing.Point(158, 31);
            this.btnAction.Margin = new System.Windows.Forms.Padding(0);
            this.btnAction.MyFont = new System.Drawing.Font("微软雅黑", 20F);
            this.btnAction.MyForeColor = System.Drawing.Color.White;
            this.btnAction.MyText = "一键修复";
            this.btnAction.MyUpForeColor = System.Drawing.Color.White;
            this.btnAction.MyUpTextMenu = false;
            this.btnAction.MyUpTextPos = false;
            this.btnAction.Name = "btnAction";
            this.btnAction.NumValue = null;
            this.btnAction.PDTableText = null;
            this.btnAction.Radius = 60;
            this.btnAction.Selected = false;
            this.btnAction.Size = new System.Drawing.Size(179, 62);
            this.btnAction.SplitColor = System.Drawing.Color.Empty;
            this.btnAction.StrValue = null;
            this.btnAction.TabIndex = 4;
            this.btnAction.TableText = null;
            this.btnAction.TabStop = false;
            this.btnAction.Tag1 = null;
            this.btnAction.UpFont = new System.Drawing.Font("微软雅黑", 10F);
            this.btnAction.Click += new System.EventHandler(this.btnAction_Click);
            // 
            // pBar
            // 
            this.pBar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(102)))), ((int)(((byte)(0)))));
            this.tpbar1.SetColumnSpan(this.pBar, 2);
            this.pBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pBar.Location = new System.Drawing.Point(0, 130);
            this.pBar.Margin = new System.Windows.Forms.Padding(0);
            this.pBar.Name = "pBar";
            this.pBar.Size = new System.Drawing.Size(1024, 10);
            this.pBar.TabIndex = 7;
            this.pBar.Value = 30;
            // 
            // pCheck
            // 
            this.pCheck.Controls.Add(this.tpbar2);
            this.pCheck.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pCheck.Location = new System.Drawing.Point(0, 0);
            this.pCheck.Margin = new System.Windows.Forms.Padding(0);
            this.pCheck.Name = "pCheck";
            this.pCheck.Size = new System.Drawing.Size(614, 130);
            this.pCheck.TabIndex = 8;
            // 
            // tpbar2
            // 
            this.tpbar2.ColumnCount = 2;
            this.tpbar2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 27.27273F));
            this.tpbar2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 72.72727F));
            this.tpbar2.Controls.Add(this.lbFinish, 1, 1);
            this.tpbar2.Controls.Add(this.pbar2, 0, 0);
            this.tpbar2.Controls.Add(this.lbCurrentCheck, 1, 0);
            this.tpbar2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tpbar2.Location = new System.Drawing.Point(0, 0);
            this.tpbar2.Name = "tpbar2";
            this.tpbar2.RowCount = 2;
            this.tpbar2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tpbar2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tpbar2.Size = new System.Drawing.Size(614, 130);
            this.tpbar2.TabIndex = 0;
            // 
            // lbFinish
            // 
            this.lbFinish.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbFinish.Font = new System.Drawing.Font("微软雅黑", 11F);
            this.lbFinish.ForeColor = System.Drawing.Color.Silver;
            this.lbFinish.Location = new System.Drawing.Point(170, 78);
            this.lbFinish.Name = "lbFinish";
            this.lbFinish.Size = new System.Drawing.Size(441, 52);
            this.lbFinish.TabIndex = 2;
            this.lbFinish.Text = "发现4项问题，请立即修复";
            // 
            // pbar2
            // 
            this.pbar2.Controls.Add(this.lbPer);
            this.pbar2.Dock = System.Windows.Forms.DockStyle.Right;
            this.pbar2.Location = new System.Drawing.Point(10, 3);
            this.pbar2.Name = "pbar2";
            this.tpbar2.SetRowSpan(this.pbar2, 2);
            this.pbar2.Size = new System.Drawing.Size(154, 124);
            this.pbar2.TabIndex = 0;
            // 
            // lbPer
            // 
            this.lbPer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbPer.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbPer.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.lbPer.Image = global::EVMETOR.ServerManagement.Properties.Resources._12_47;
            this.lbPer.Location = new System.Drawing.Point(0, 0);
            this.lbPer.Name = "lbPer";
            this.lbPer.Size = new System.Drawing.Size(154, 124);
            this.lbPer.TabIndex = 1;
            this.lbPer.Text = "10";
            this.lbPer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbCurrentCheck
            // 
            this.lbCurrentCheck.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbCurrentCheck.Font = new System.Drawing.Font("微软雅黑", 16.5F);
            this.lbCurrentCheck.Location = new System.Drawing.Point(167, 0);
            this.lbCurrentCheck.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.lbCurrentCheck.Name = "lbCurrentCheck";
            this.lbCurrentCheck.Size = new System.Drawing.Size(447, 68);
            this.lbCurrentCheck.TabIndex = 1;
            this.lbCurrentCheck.Text = "正在进行体检：许可服务状态";
            this.lbCurrentCheck.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // btnBack
            // 
            this.btnBack.AutoSize = true;
            this.btnBack.Font = new System.Drawing.Font("微软雅黑", 14F);
            this.btnBack.ForeColor = System.Drawing.Color.DarkGray;
            this.btnBack.Location = new System.Drawing.Point(100, 66);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(50, 25);
            this.btnBack.TabIndex = 5;
            this.btnBack.Text = "返回";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            this.btnBack.MouseEnter += new System.EventHandler(this.btnBack_MouseEnter);
            this.btnBack.MouseLeave += new System.EventHandler(this.btnBack_MouseLeave);
            // 
            // UCHome3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panHome2);
            this.Name = "UCHome3";
            this.Size = new System.Drawing.Size(1024, 563);
            this.panHome2.ResumeLayout(false);
            this.tpHome3.ResumeLayout(false);
            this.panbar.ResumeLayout(false);
            this.tpbar1.ResumeLayout(false);
            this.pRepair.ResumeLayout(false);
            this.pRepair.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnAction)).EndInit();
            this.pCheck.ResumeLayout(false);
            this.tpbar2.ResumeLayout(false);
            this.pbar2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Panel panHome2;
        private System.ComponentModel.BackgroundWorker _backgroundWorker;

        private System.Windows.Forms.TableLayoutPanel tpHome3;
        private System.Windows.Forms.Panel panbar;
        private System.Windows.Forms.Panel panDetail;
        private System.Windows.Forms.TableLayoutPanel tpbar1;
        private System.Windows.Forms.ProgressBar pBar;
        private System.Windows.Forms.Panel pRepair;
        private System.Windows.Forms.Panel pCheck;
        private EVMETOR.Win.Controls.ButtonForPos btnAction;
        private System.Windows.Forms.TableLayoutPanel tpbar2;
        private System.Windows.Forms.Panel pbar2;
        private System.Windows.Forms.Label lbPer;
        private System.Windows.Forms.Label lbFinish;
        private System.Windows.Forms.Label lbCurrentCheck;
        private System.Windows.Forms.Label btnBack;
    }
}
