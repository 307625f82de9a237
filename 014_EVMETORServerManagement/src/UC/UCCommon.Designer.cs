namespace EVMETOR.ServerManagement.UC
{
    partial class UCCommon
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
            this.tpMain = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.pansql1 = new System.Windows.Forms.Panel();
            this.pansql2 = new System.Windows.Forms.Panel();
            this.lbRS = new System.Windows.Forms.Label();
            this.picRS = new System.Windows.Forms.PictureBox();
            this.picXK = new System.Windows.Forms.PictureBox();
            this.lbXK = new System.Windows.Forms.Label();
            this.picsql1 = new System.Windows.Forms.PictureBox();
            this.lbSql1 = new System.Windows.Forms.Label();
            this.lbsqlName1 = new System.Windows.Forms.Label();
            this.lbsqlstatus1 = new System.Windows.Forms.Label();
            this.lbsqlstatus2 = new System.Windows.Forms.Label();
            this.lbsqlName2 = new System.Windows.Forms.Label();
            this.picsql2 = new System.Windows.Forms.PictureBox();
            this.lbsql2 = new System.Windows.Forms.Label();
            this.picIIS = new System.Windows.Forms.PictureBox();
            this.lbIIS = new System.Windows.Forms.Label();
            this.tpMain.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.pansql1.SuspendLayout();
            this.pansql2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picRS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picXK)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picsql1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picsql2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIIS)).BeginInit();
            this.SuspendLayout();
            // 
            // tpMain
            // 
            this.tpMain.ColumnCount = 1;
            this.tpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tpMain.Controls.Add(this.panel4, 0, 3);
            this.tpMain.Controls.Add(this.panel3, 0, 2);
            this.tpMain.Controls.Add(this.panel2, 0, 1);
            this.tpMain.Controls.Add(this.panel1, 0, 0);
            this.tpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tpMain.Location = new System.Drawing.Point(0, 0);
            this.tpMain.Margin = new System.Windows.Forms.Padding(20);
            this.tpMain.Name = "tpMain";
            this.tpMain.Padding = new System.Windows.Forms.Padding(20);
            this.tpMain.RowCount = 6;
            this.tpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tpMain.Size = new System.Drawing.Size(974, 605);
            this.tpMain.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.picIIS);
            this.panel1.Controls.Add(this.lbIIS);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(23, 23);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(928, 107);
            this.panel1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.pansql2);
            this.panel2.Controls.Add(this.pansql1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(23, 136);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(928, 107);
            this.panel2.TabIndex = 1;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.picRS);
            this.panel3.Controls.Add(this.lbRS);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(23, 249);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(928, 107);
            this.panel3.TabIndex = 2;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.picXK);
            this.panel4.Controls.Add(this.lbXK);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(23, 362);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(928, 107);
            this.panel4.TabIndex = 3;
            // 
            // pansql1
            // 
            this.pansql1.Controls.Add(this.lbsqlstatus1);
            this.pansql1.Controls.Add(this.lbsqlName1);
            this.pansql1.Controls.Add(this.picsql1);
            this.pansql1.Controls.Add(this.lbSql1);
            this.pansql1.Location = new System.Drawing.Point(20, 6);
            this.pansql1.Name = "pansql1";
            this.pansql1.Size = new System.Drawing.Size(770, 44);
            this.pansql1.TabIndex = 0;
            // 
            // pansql2
            // 
            this.pansql2.Controls.Add(this.lbsqlstatus2);
            this.pansql2.Controls.Add(this.lbsqlName2);
            this.pansql2.Controls.Add(this.picsql2);
            this.pansql2.Controls.Add(this.lbsql2);
            this.pansql2.Location = new System.Drawing.Point(20, 55);
            this.pansql2.Name = "pansql2";
            this.pansql2.Size = new System.Drawing.Size(770, 43);
            this.pansql2.TabIndex = 1;
            // 
            // lbRS
            // 
            this.lbRS.AutoSize = true;
            this.lbRS.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbRS.Location = new System.Drawing.Point(92, 41);
            this.lbRS.Name = "lbRS";
            this.lbRS.Size = new System.Drawing.Size(88, 25);
            this.lbRS.TabIndex = 0;
            this.lbRS.Text = "软锁服务";
            // 
            // picRS
            // 
            this.picRS.Image = global::EVMETOR.ServerManagement.Properties.Resources.p_Close;
            this.picRS.Location = new System.Drawing.Point(243, 34);
            this.picRS.Name = "picRS";
            this.picRS.Size = new System.Drawing.Size(61, 37);
            this.picRS.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picRS.TabIndex = 1;
            this.picRS.TabStop = false;
            this.picRS.Click += new System.EventHandler(this.picRS_Click);
            // 
            // picXK
            // 
            this.picXK.Image = global::EVMETOR.ServerManagement.Properties.Resources.p_Close;
            this.picXK.Location = new System.Drawing.Point(243, 30);
            this.picXK.Name = "picXK";
            this.picXK.Size = new System.Drawing.Size(61, 37);
            this.picXK.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picXK.TabIndex = 3;
            this.picXK.TabStop = false;
            this.picXK.Click += new System.EventHandler(this.picXK_Click);
            // 
            // lbXK
            // 
            this.lbXK.AutoSize = true;
            this.lbXK.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbXK.Location = new System.Drawing.Point(92, 37);
            this.lbXK.Name = "lbXK";
            this.lbXK.Size = new System.Drawing.Size(88, 25);
            this.lbXK.TabIndex = 2;
            this.lbXK.Text = "许可服务";
            // 
            // picsql1
            // 
            this.picsql1.Image = global::EVMETOR.ServerManagement.Properties.Resources.p_Close;
            this.picsql1.Location = new System.Drawing.Point(536, 3);
            this.picsql1.Name = "picsql1";
            this.picsql1.Size = new System.Drawing.Size(61, 37);
            this.picsql1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picsql1.TabIndex = 3;
            this.picsql1.TabStop = false;
            this.picsql1.Click += new System.EventHandler(this.picsql1_Click);
            // 
            // lbSql1
            // 
            this.lbSql1.AutoSize = true;
            this.lbSql1.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbSql1.Location = new System.Drawing.Point(69, 9);
            this.lbSql1.Name = "lbSql1";
            this.lbSql1.Size = new System.Drawing.Size(126, 25);
            this.lbSql1.TabIndex = 2;
            this.lbSql1.Text = "数据库实例名";
            // 
            // lbsqlName1
            // 
            this.lbsqlName1.AutoSize = true;
            this.lbsqlName1.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbsqlName1.Location = new System.Drawing.Point(215, 9);
            this.lbsqlName1.Name = "lbsqlName1";
            this.lbsqlName1.Size = new System.Drawing.Size(49, 25);
            this.lbsqlName1.TabIndex = 4;
            this.lbsqlName1.Text = "sql1";
            // 
            // lbsqlstatus1
            // 
            this.lbsqlstatus1.AutoSize = true;
            this.lbsqlstatus1.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbsqlstatus1.Location = new System.Drawing.Point(395, 9);
            this.lbsqlstatus1.Name = "lbsqlstatus1";
            this.lbsqlstatus1.Size = new System.Drawing.Size(88, 25);
            this.lbsqlstatus1.TabIndex = 5;
            this.lbsqlstatus1.Text = "服务状态";
            // 
            // lbsqlstatus2
            // 
            this.lbsqlstatus2.AutoSize = true;
            this.lbsqlstatus2.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbsqlstatus2.Location = new System.Drawing.Point(395, 8);
            this.lbsqlstatus2.Name = "lbsqlstatus2";
            this.lbsqlstatus2.Size = new System.Drawing.Size(88, 25);
            this.lbsqlstatus2.TabIndex = 9;
            this.lbsqlstatus2.Text = "服务状态";
            // 
            // lbsqlName2
            // 
            this.lbsqlName2.AutoSize = true;
            this.lbsqlName2.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbsqlName2.Location = new System.Drawing.Point(215, 7);
            this.lbsqlName2.Name = "lbsqlName2";
            this.lbsqlName2.Size = new System.Drawing.Size(49, 25);
            this.lbsqlName2.TabIndex = 8;
            this.lbsqlName2.Text = "sql2";
            // 
            // picsql2
            // 
            this.picsql2.Image = global::EVMETOR.ServerManagement.Properties.Resources.p_Close;
            this.picsql2.Location = new System.Drawing.Point(536, 3);
            this.picsql2.Name = "picsql2";
            this.picsql2.Size = new System.Drawing.Size(61, 37);
            this.picsql2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picsql2.TabIndex = 7;
            this.picsql2.TabStop = false;
            this.picsql2.Click += new System.EventHandler(this.picsql2_Click);
            // 
            // lbsql2
            // 
            this.lbsql2.AutoSize = true;
            this.lbsql2.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbsql2.Location = new System.Drawing.Point(69, 6);
            this.lbsql2.Name = "lbsql2";
            this.lbsql2.Size = new System.Drawing.Size(126, 25);
            this.lbsql2.TabIndex = 6;
            this.lbsql2.Text = "数据库实例名";
            // 
            // picIIS
            // 
            this.picIIS.Image = global::EVMETOR.ServerManagement.Properties.Resources.p_Close;
            this.picIIS.Location = new System.Drawing.Point(243, 34);
            this.picIIS.Name = "picIIS";
            this.picIIS.Size = new System.Drawing.Size(61, 37);
            this.picIIS.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picIIS.TabIndex = 3;
            this.picIIS.TabStop = false;
            this.picIIS.Click += new System.EventHandler(this.picIIS_Click);
            // 
            // lbIIS
            // 
            this.lbIIS.AutoSize = true;
            this.lbIIS.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbIIS.Location = new System.Drawing.Point(92, 41);
            this.lbIIS.Name = "lbIIS";
            this.lbIIS.Size = new System.Drawing.Size(73, 25);
            this.lbIIS.TabIndex = 2;
            this.lbIIS.Text = "IIS服务";
            // 
            // UCCommon
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tpMain);
            this.Name = "UCCommon";
            this.Size = new System.Drawing.Size(974, 605);
            this.tpMain.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.pansql1.ResumeLayout(false);
            this.pansql1.PerformLayout();
            this.pansql2.ResumeLayout(false);
            this.pansql2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picRS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picXK)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picsql1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picsql2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIIS)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tpMain;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel pansql2;
        private System.Windows.Forms.Panel pansql1;
        private System.Windows.Forms.Label lbRS;
        private System.Windows.Forms.PictureBox picRS;
        private System.Windows.Forms.PictureBox picXK;
        private System.Windows.Forms.Label lbXK;
        private System.Windows.Forms.PictureBox picsql1;
        private System.Windows.Forms.Label lbSql1;
        private System.Windows.Forms.Label lbsqlstatus2;
        private System.Windows.Forms.Label lbsqlName2;
        private System.Windows.Forms.PictureBox picsql2;
        private System.Windows.Forms.Label lbsql2;
        private System.Windows.Forms.Label lbsqlstatus1;
        private System.Windows.Forms.Label lbsqlName1;
        private System.Windows.Forms.PictureBox picIIS;
        private System.Windows.Forms.Label lbIIS;
    }
}
