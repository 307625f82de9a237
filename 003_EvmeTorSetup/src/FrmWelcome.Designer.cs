namespace EvmeTor.Setup
{
    partial class FrmWelcome
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnReturn = new System.Windows.Forms.Button();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.lMessage = new System.Windows.Forms.Label();
            this.btnContinue = new System.Windows.Forms.Button();
            this.btnRecheck = new System.Windows.Forms.Button();
            this.listCheckList = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.lblTips = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picCloser)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnReturn);
            this.panel1.Controls.Add(this.linkLabel1);
            this.panel1.Controls.Add(this.lMessage);
            this.panel1.Controls.Add(this.btnContinue);
            this.panel1.Controls.Add(this.btnRecheck);
            this.panel1.Controls.Add(this.listCheckList);
            this.panel1.Controls.Add(this.progressBar);
            this.panel1.Controls.Add(this.lblTips);
            this.panel1.Location = new System.Drawing.Point(0, 125);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(743, 335);
            this.panel1.TabIndex = 11;
            // 
            // btnReturn
            // 
            this.btnReturn.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnReturn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnReturn.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnReturn.ForeColor = System.Drawing.Color.Gray;
            this.btnReturn.Location = new System.Drawing.Point(389, 287);
            this.btnReturn.Name = "btnReturn";
            this.btnReturn.Size = new System.Drawing.Size(110, 37);
            this.btnReturn.TabIndex = 17;
            this.btnReturn.Text = "返回";
            this.btnReturn.UseVisualStyleBackColor = false;
            this.btnReturn.Click += new System.EventHandler(this.btnReturn_Click);
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Font = new System.Drawing.Font("微软雅黑", 11F);
            this.linkLabel1.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.linkLabel1.LinkColor = System.Drawing.Color.FromArgb(0, 0, 192);
            this.linkLabel1.Location = new System.Drawing.Point(12, 296);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(129, 20);
            this.linkLabel1.TabIndex = 16;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "点击访问演示网站";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // lMessage
            // 
            this.lMessage.AutoSize = true;
            this.lMessage.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lMessage.Location = new System.Drawing.Point(11, 237);
            this.lMessage.Name = "lMessage";
            this.lMessage.Size = new System.Drawing.Size(0, 20);
            this.lMessage.TabIndex = 15;
            // 
            // btnContinue
            // 
            this.btnContinue.BackColor = System.Drawing.Color.White;
            this.btnContinue.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnContinue.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnContinue.ForeColor = System.Drawing.Color.DeepSkyBlue;
            this.btnContinue.Location = new System.Drawing.Point(635, 286);
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.Size = new System.Drawing.Size(90, 39);
            this.btnContinue.TabIndex = 14;
            this.btnContinue.Text = "下一步";
            this.btnContinue.UseVisualStyleBackColor = false;
            this.btnContinue.Click += new System.EventHandler(this.btnContinue_Click);
            // 
            // btnRecheck
            // 
            this.btnRecheck.BackColor = System.Drawing.Color.White;
            this.btnRecheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRecheck.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnRecheck.ForeColor = System.Drawing.Color.DarkTurquoise;
            this.btnRecheck.Location = new System.Drawing.Point(520, 286);
            this.btnRecheck.Name = "btnRecheck";
            this.btnRecheck.Size = new System.Drawing.Size(90, 39);
            this.btnRecheck.TabIndex = 13;
            this.btnRecheck.Text = "重新检测";
            this.btnRecheck.UseVisualStyleBackColor = false;
            this.btnRecheck.Click += new System.EventHandler(this.btnRecheck_Click);
            // 
            // listCheckList
            // 
            this.listCheckList.AutoArrange = false;
            this.listCheckList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.listCheckList.FullRowSelect = true;
            this.listCheckList.GridLines = true;
            this.listCheckList.HideSelection = false;
            this.listCheckList.Location = new System.Drawing.Point(7, 2);
            this.listCheckList.Name = "listCheckList";
            this.listCheckList.Size = new System.Drawing.Size(729, 230);
            this.listCheckList.TabIndex = 12;
            this.listCheckList.UseCompatibleStateImageBehavior = false;
            this.listCheckList.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "检测项目";
            this.columnHeader1.Width = 150;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "项目描述";
            this.columnHeader2.Width = 299;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "检测结果";
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "推荐";
            this.columnHeader4.Width = 205;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(168, 35);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(552, 24);
            this.progressBar.TabIndex = 11;
            // 
            // lblTips
            // 
            this.lblTips.AutoSize = true;
            this.lblTips.Font = new System.Drawing.Font("微软雅黑", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblTips.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.lblTips.Location = new System.Drawing.Point(4, 30);
            this.lblTips.Name = "lblTips";
            this.lblTips.Size = new System.Drawing.Size(158, 31);
            this.lblTips.TabIndex = 10;
            this.lblTips.Text = "系统环境检测";
            // 
            // FrmWelcome
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(744, 461);
            this.Controls.Add(this.panel1);
            this.Name = "FrmWelcome";
            this.Controls.SetChildIndex(this.panel1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.picCloser)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblTips;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.ListView listCheckList;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.Label lMessage;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.Button btnContinue;
        private System.Windows.Forms.Button btnRecheck;
        private System.Windows.Forms.Button btnReturn;
    }
}
