namespace EVMETOR.DownLoad
{
    partial class FrmDownLoad
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.ListBox txtLog;
        private System.Windows.Forms.Button btnRetry;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.DataGridView dgvDown;
        private System.Windows.Forms.DataGridViewTextBoxColumn colName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPer;
        private System.Windows.Forms.ColumnHeader columnHeader1;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDownLoad));
            this.panelMain = new System.Windows.Forms.Panel();
            this.txtLog = new System.Windows.Forms.ListBox();
            this.dgvDown = new System.Windows.Forms.DataGridView();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.btnRetry = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDown)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.txtLog);
            this.panelMain.Controls.Add(this.dgvDown);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Margin = new System.Windows.Forms.Padding(0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(790, 420);
            this.panelMain.TabIndex = 0;
            // 
            // txtLog
            // 
            this.txtLog.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtLog.ItemHeight = 12;
            this.txtLog.Location = new System.Drawing.Point(0, 0);
            this.txtLog.Margin = new System.Windows.Forms.Padding(0);
            this.txtLog.Name = "txtLog";
            this.txtLog.Size = new System.Drawing.Size(400, 420);
            this.txtLog.TabIndex = 3;
            // 
            // dgvDown
            // 
            this.dgvDown.BackgroundColor = System.Drawing.Color.Gainsboro;
            this.dgvDown.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvDown.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvDown.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colName,
            this.colPer});
            this.dgvDown.Dock = System.Windows.Forms.DockStyle.Right;
            this.dgvDown.Location = new System.Drawing.Point(400, 0);
            this.dgvDown.Margin = new System.Windows.Forms.Padding(0);
            this.dgvDown.Name = "dgvDown";
            this.dgvDown.RowTemplate.Height = 23;
            this.dgvDown.Size = new System.Drawing.Size(390, 420);
            this.dgvDown.TabIndex = 0;
            // 
            // colName
            // 
            this.colName.DataPropertyName = "colName";
            this.colName.HeaderText = "文件";
            this.colName.Name = "colName";
            this.colName.ReadOnly = true;
            this.colName.Width = 200;
            // 
            // colPer
            // 
            this.colPer.DataPropertyName = "colPer";
            this.colPer.HeaderText = "进度";
            this.colPer.Name = "colPer";
            this.colPer.ReadOnly = true;
            this.colPer.Width = 130;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 300;
            // 
            // btnRetry
            // 
            this.btnRetry.Location = new System.Drawing.Point(556, 439);
            this.btnRetry.Name = "btnRetry";
            this.btnRetry.Size = new System.Drawing.Size(86, 36);
            this.btnRetry.TabIndex = 1;
            this.btnRetry.Text = "重试";
            this.btnRetry.UseVisualStyleBackColor = true;
            this.btnRetry.Click += new System.EventHandler(this.btnRetry_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(658, 439);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(86, 36);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "关闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // FrmDownLoad
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(790, 487);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnRetry);
            this.Controls.Add(this.panelMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmDownLoad";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "下载升级包";
            this.Load += new System.EventHandler(this.FrmDownLoad_Load);
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvDown)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
