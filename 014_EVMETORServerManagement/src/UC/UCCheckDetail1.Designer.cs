namespace EVMETOR.ServerManagement.UC
{
    partial class UCCheckDetail1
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
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.pMain = new System.Windows.Forms.Panel();
            this.fp1 = new System.Windows.Forms.FlowLayoutPanel();
            this.pMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pMain
            // 
            this.pMain.Controls.Add(this.fp1);
            this.pMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pMain.Location = new System.Drawing.Point(0, 0);
            this.pMain.Margin = new System.Windows.Forms.Padding(20);
            this.pMain.Name = "pMain";
            this.pMain.Size = new System.Drawing.Size(835, 474);
            this.pMain.TabIndex = 0;
            // 
            // fp1
            // 
            this.fp1.AutoScroll = true;
            this.fp1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fp1.Location = new System.Drawing.Point(0, 0);
            this.fp1.Margin = new System.Windows.Forms.Padding(20);
            this.fp1.Name = "fp1";
            this.fp1.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.fp1.Size = new System.Drawing.Size(835, 474);
            this.fp1.TabIndex = 0;
            // 
            // UCCheckDetail1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pMain);
            this.Margin = new System.Windows.Forms.Padding(20);
            this.Name = "UCCheckDetail1";
            this.Size = new System.Drawing.Size(835, 474);
            this.pMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pMain;
        private System.Windows.Forms.FlowLayoutPanel fp1;
    }
}
