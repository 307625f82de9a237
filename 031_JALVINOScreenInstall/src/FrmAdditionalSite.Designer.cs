namespace JALVINO.Screen.Install
{
    partial class FrmAdditionalSite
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
            this.rbExist = new System.Windows.Forms.RadioButton();
            this.rbNew = new System.Windows.Forms.RadioButton();
            this.lblNewInfo = new System.Windows.Forms.Label();
            this.lblOldPath = new System.Windows.Forms.Label();
            this.lblProductType = new System.Windows.Forms.Label();
            this.cbmProductType = new System.Windows.Forms.ComboBox();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.cbmProductType);
            this.pnlMain.Controls.Add(this.lblProductType);
            this.pnlMain.Controls.Add(this.lblOldPath);
            this.pnlMain.Controls.Add(this.lblNewInfo);
            this.pnlMain.Controls.Add(this.rbExist);
            this.pnlMain.Controls.Add(this.rbNew);
            this.pnlMain.Font = new System.Drawing.Font("微软雅黑", 12F);
            // 
            // btnPrevious
            // 
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            // 
            // btnNext
            // 
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // rbExist
            // 
            this.rbExist.AutoSize = true;
            this.rbExist.Checked = true;
            this.rbExist.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.rbExist.Location = new System.Drawing.Point(64, 90);
            this.rbExist.Name = "rbExist";
            this.rbExist.Size = new System.Drawing.Size(92, 25);
            this.rbExist.TabIndex = 4;
            this.rbExist.TabStop = true;
            this.rbExist.Text = "已有网站";
            this.rbExist.UseVisualStyleBackColor = true;
            // 
            // rbNew
            // 
            this.rbNew.AutoSize = true;
            this.rbNew.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.rbNew.Location = new System.Drawing.Point(64, 129);
            this.rbNew.Name = "rbNew";
            this.rbNew.Size = new System.Drawing.Size(92, 25);
            this.rbNew.TabIndex = 3;
            this.rbNew.Text = "新建网站";
            this.rbNew.UseVisualStyleBackColor = true;
            this.rbNew.Visible = false;
            // 
            // lblNewInfo
            // 
            this.lblNewInfo.AutoSize = true;
            this.lblNewInfo.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblNewInfo.ForeColor = System.Drawing.Color.Red;
            this.lblNewInfo.Location = new System.Drawing.Point(162, 131);
            this.lblNewInfo.Name = "lblNewInfo";
            this.lblNewInfo.Size = new System.Drawing.Size(157, 21);
            this.lblNewInfo.TabIndex = 5;
            this.lblNewInfo.Text = "（在IIS中新建站点）";
            this.lblNewInfo.Visible = false;
            // 
            // lblOldPath
            // 
            this.lblOldPath.AutoSize = true;
            this.lblOldPath.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblOldPath.ForeColor = System.Drawing.Color.Red;
            this.lblOldPath.Location = new System.Drawing.Point(162, 92);
            this.lblOldPath.Name = "lblOldPath";
            this.lblOldPath.Size = new System.Drawing.Size(173, 21);
            this.lblOldPath.TabIndex = 6;
            this.lblOldPath.Text = "（选择IIS中已有站点）";
            // 
            // lblProductType
            // 
            this.lblProductType.AutoSize = true;
            this.lblProductType.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.lblProductType.Location = new System.Drawing.Point(60, 37);
            this.lblProductType.Name = "lblProductType";
            this.lblProductType.Size = new System.Drawing.Size(90, 21);
            this.lblProductType.TabIndex = 7;
            this.lblProductType.Text = "选择产品：";
            // 
            // cbmProductType
            // 
            this.cbmProductType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbmProductType.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.cbmProductType.FormattingEnabled = true;
            this.cbmProductType.Items.AddRange(new object[] {
            "星食客3",
            "食通天8"});
            this.cbmProductType.Location = new System.Drawing.Point(160, 34);
            this.cbmProductType.Name = "cbmProductType";
            this.cbmProductType.Size = new System.Drawing.Size(275, 29);
            this.cbmProductType.TabIndex = 8;
            // 
            // FrmAdditionalSite
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(700, 400);
            this.Name = "FrmAdditionalSite";
            this.Text = "汇食客投屏安装";
            this.Load += new System.EventHandler(this.FrmAdditionalSite_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.RadioButton rbExist;
        private System.Windows.Forms.RadioButton rbNew;
        private System.Windows.Forms.Label lblNewInfo;
        private System.Windows.Forms.Label lblOldPath;
        private System.Windows.Forms.Label lblProductType;
        private System.Windows.Forms.ComboBox cbmProductType;
    }
}
