namespace JALVINO.Screen.Install
{
    partial class FrmCheck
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
            this.listCheckList = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.progressBar);
            this.pnlMain.Controls.Add(this.listCheckList);
            // 
            // btnPrevious
            // 
            this.btnPrevious.Visible = false;
            // 
            // btnNext
            // 
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // listCheckList
            // 
            this.listCheckList.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.listCheckList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader5});
            this.listCheckList.FullRowSelect = true;
            this.listCheckList.GridLines = true;
            this.listCheckList.HideSelection = false;
            this.listCheckList.Location = new System.Drawing.Point(43, 24);
            this.listCheckList.Name = "listCheckList";
            this.listCheckList.ShowItemToolTips = true;
            this.listCheckList.Size = new System.Drawing.Size(608, 254);
            this.listCheckList.TabIndex = 30;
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
            this.columnHeader2.Width = 180;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "检测结果";
            this.columnHeader3.Width = 63;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "推荐";
            this.columnHeader5.Width = 210;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(43, 4);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(608, 14);
            this.progressBar.TabIndex = 31;
            // 
            // FrmCheck
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(700, 400);
            this.Name = "FrmCheck";
            this.Text = "汇食客投屏安装";
            this.Load += new System.EventHandler(this.FrmCheck_Load);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListView listCheckList;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ProgressBar progressBar;
    }
}
