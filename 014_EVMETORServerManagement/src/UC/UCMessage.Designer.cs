namespace EVMETOR.ServerManagement.UC
{
    partial class UCMessage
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pbSetting = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.txtTel = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.btnClear = new EVMETOR.Win.Controls.ButtonForPos();
            this.btnSave = new EVMETOR.Win.Controls.ButtonForPos();
            this.lkjxt = new System.Windows.Forms.LinkLabel();
            this.label5 = new System.Windows.Forms.Label();
            this.txtIntal = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txturl = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtname = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtpass = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtuserid = new System.Windows.Forms.TextBox();
            this.lbid = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnShowLog = new EVMETOR.Win.Controls.ButtonForPos();
            this.picRS = new System.Windows.Forms.PictureBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.pbSetting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnClear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSave)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnShowLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRS)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 80F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(878, 501);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.pbSetting);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(100, 120);
            this.panel2.Margin = new System.Windows.Forms.Padding(100, 20, 100, 20);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(678, 361);
            this.panel2.TabIndex = 1;
            // 
            // pbSetting
            // 
            this.pbSetting.Controls.Add(this.label10);
            this.pbSetting.Controls.Add(this.label9);
            this.pbSetting.Controls.Add(this.label8);
            this.pbSetting.Controls.Add(this.txtTel);
            this.pbSetting.Controls.Add(this.label7);
            this.pbSetting.Controls.Add(this.btnClear);
            this.pbSetting.Controls.Add(this.btnSave);
            this.pbSetting.Controls.Add(this.lkjxt);
            this.pbSetting.Controls.Add(this.label5);
            this.pbSetting.Controls.Add(this.txtIntal);
            this.pbSetting.Controls.Add(this.label4);
            this.pbSetting.Controls.Add(this.txturl);
            this.pbSetting.Controls.Add(this.label3);
            this.pbSetting.Controls.Add(this.txtname);
            this.pbSetting.Controls.Add(this.label2);
            this.pbSetting.Controls.Add(this.txtpass);
            this.pbSetting.Controls.Add(this.label1);
            this.pbSetting.Controls.Add(this.txtuserid);
            this.pbSetting.Controls.Add(this.lbid);
            this.pbSetting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbSetting.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.pbSetting.Location = new System.Drawing.Point(0, 0);
            this.pbSetting.Margin = new System.Windows.Forms.Padding(10);
            this.pbSetting.Name = "pbSetting";
            this.pbSetting.Padding = new System.Windows.Forms.Padding(10);
            this.pbSetting.Size = new System.Drawing.Size(678, 361);
            this.pbSetting.TabIndex = 0;
            this.pbSetting.TabStop = false;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.label10.ForeColor = System.Drawing.Color.Red;
            this.label10.Location = new System.Drawing.Point(121, 201);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(17, 21);
            this.label10.TabIndex = 20;
            this.label10.Text = "*";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.label9.ForeColor = System.Drawing.Color.Red;
            this.label9.Location = new System.Drawing.Point(135, 77);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(17, 21);
            this.label9.TabIndex = 19;
            this.label9.Text = "*";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.label8.ForeColor = System.Drawing.Color.Red;
            this.label8.Location = new System.Drawing.Point(135, 31);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(17, 21);
            this.label8.TabIndex = 18;
            this.label8.Text = "*";
            // 
            // txtTel
            // 
            this.txtTel.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.txtTel.Location = new System.Drawing.Point(259, 195);
            this.txtTel.Name = "txtTel";
            this.txtTel.Size = new System.Drawing.Size(218, 29);
            this.txtTel.TabIndex = 17;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.label7.Location = new System.Drawing.Point(135, 198);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(106, 21);
            this.label7.TabIndex = 16;
            this.label7.Text = "联系人电话：";
            // 
            // btnClear
            // 
            this.btnClear.BackColor = System.Drawing.Color.Transparent;
            this.btnClear.CoExist = false;
            this.btnClear.DownFont = new System.Drawing.Font("微软雅黑", 13F);
            this.btnClear.ForeColor = System.Drawing.Color.FromArgb(32, 32, 32);
            this.btnClear.ImageBak = null;
            this.btnClear.ImageOpen = null;
            this.btnClear.ImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnClear.ImageTextSpacing = 0;
            this.btnClear.IsBorderShow = false;
            this.btnClear.IsBorderSplit = false;
            this.btnClear.IsDirection = false;
            this.btnClear.IsDrawBorder = true;
            this.btnClear.IsGrass = false;
            this.btnClear.IsLocked = false;
            this.btnClear.IsPDTable = false;
            this.btnClear.IsShowNum = false;
            this.btnClear.IsShowPrint = false;
            this.btnClear.IsShowStr = false;
            this.btnClear.IsSumTable = false;
            this.btnClear.Location = new System.Drawing.Point(424, 296);
            this.btnClear.MyFont = new System.Drawing.Font("微软雅黑", 12F);
            this.btnClear.MyForeColor = System.Drawing.Color.Empty;
            this.btnClear.MyText = "清除配置";
            this.btnClear.MyUpTextMenu = false;
            this.btnClear.MyUpTextPos = false;
            this.btnClear.Name = "btnClear";
            this.btnClear.NumValue = null;
            this.btnClear.PDTableText = null;
            this.btnClear.Selected = false;
            this.btnClear.Size = new System.Drawing.Size(113, 45);
            this.btnClear.SplitColor = System.Drawing.Color.Empty;
            this.btnClear.StrValue = null;
            this.btnClear.TabIndex = 15;
            this.btnClear.TableText = null;
            this.btnClear.TabStop = false;
            this.btnClear.Tag1 = null;
            this.btnClear.UpFont = new System.Drawing.Font("微软雅黑", 10F);
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.Color.Transparent;
            this.btnSave.CoExist = false;
            this.btnSave.DownFont = new System.Drawing.Font("微软雅黑", 13F);
            this.btnSave.ForeColor = System.Drawing.Color.FromArgb(32, 32, 32);
            this.btnSave.ImageBak = null;
            this.btnSave.ImageOpen = null;
            this.btnSave.ImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSave.ImageTextSpacing = 0;
            this.btnSave.IsBorderShow = false;
            this.btnSave.IsBorderSplit = false;
            this.btnSave.IsDirection = false;
            this.btnSave.IsDrawBorder = true;
            this.btnSave.IsGrass = false;
            this.btnSave.IsLocked = false;
            this.btnSave.IsPDTable = false;
            this.btnSave.IsShowNum = false;
            this.btnSave.IsShowPrint = false;
            this.btnSave.IsShowStr = false;
            this.btnSave.IsSumTable = false;
            this.btnSave.Location = new System.Drawing.Point(549, 296);
            this.btnSave.MyFont = new System.Drawing.Font("微软雅黑", 12F);
            this.btnSave.MyForeColor = System.Drawing.Color.Empty;
            this.btnSave.MyText = "保存";
            this.btnSave.MyUpTextMenu = false;
            this.btnSave.MyUpTextPos = false;
            this.btnSave.Name = "btnSave";
            this.btnSave.NumValue = null;
            this.btnSave.PDTableText = null;
            this.btnSave.Selected = false;
            this.btnSave.Size = new System.Drawing.Size(113, 45);
            this.btnSave.SplitColor = System.Drawing.Color.Empty;
            this.btnSave.StrValue = null;
            this.btnSave.TabIndex = 14;
            this.btnSave.TableText = null;
            this.btnSave.TabStop = false;
            this.btnSave.Tag1 = null;
            this.btnSave.UpFont = new System.Drawing.Font("微软雅黑", 10F);
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lkjxt
            // 
            this.lkjxt.AutoSize = true;
            this.lkjxt.Location = new System.Drawing.Point(498, 29);
            this.lkjxt.Name = "lkjxt";
            this.lkjxt.Size = new System.Drawing.Size(154, 21);
            this.lkjxt.TabIndex = 12;
            this.lkjxt.TabStop = true;
            this.lkjxt.Text = "还没有吉信通账号？";
            this.lkjxt.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lkjxt_LinkClicked);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.label5.Location = new System.Drawing.Point(318, 156);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(42, 21);
            this.label5.TabIndex = 11;
            this.label5.Text = "分钟";
            // 
            // txtIntal
            // 
            this.txtIntal.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.txtIntal.Location = new System.Drawing.Point(259, 153);
            this.txtIntal.Name = "txtIntal";
            this.txtIntal.Size = new System.Drawing.Size(53, 29);
            this.txtIntal.TabIndex = 9;
            this.txtIntal.Text = "60";
            this.txtIntal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.label4.Location = new System.Drawing.Point(151, 156);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(90, 21);
            this.label4.TabIndex = 8;
            this.label4.Text = "推送间隔：";
            // 
            // txturl
            // 
            this.txturl.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.txturl.Location = new System.Drawing.Point(256, 245);
            this.txturl.Name = "txturl";
            this.txturl.ReadOnly = true;
            this.txturl.Size = new System.Drawing.Size(406, 29);
            this.txturl.TabIndex = 7;
            this.txturl.Text = "http://service.winic.org:8009/sys_port/gateway/?";
            this.txturl.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.label3.Location = new System.Drawing.Point(119, 246);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(122, 21);
            this.label3.TabIndex = 6;
            this.label3.Text = "连接网站参数：";
            this.label3.Visible = false;
            // 
            // txtname
            // 
            this.txtname.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.txtname.Location = new System.Drawing.Point(259, 114);
            this.txtname.Name = "txtname";
            this.txtname.Size = new System.Drawing.Size(218, 29);
            this.txtname.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.label2.Location = new System.Drawing.Point(151, 117);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 21);
            this.label2.TabIndex = 4;
            this.label2.Text = "短信落款：";
            // 
            // txtpass
            // 
            this.txtpass.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.txtpass.Location = new System.Drawing.Point(259, 69);
            this.txtpass.Name = "txtpass";
            this.txtpass.PasswordChar = '*';
            this.txtpass.Size = new System.Drawing.Size(218, 29);
            this.txtpass.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.label1.Location = new System.Drawing.Point(151, 72);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(90, 21);
            this.label1.TabIndex = 2;
            this.label1.Text = "登录密码：";
            // 
            // txtuserid
            // 
            this.txtuserid.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.txtuserid.Location = new System.Drawing.Point(259, 24);
            this.txtuserid.Name = "txtuserid";
            this.txtuserid.Size = new System.Drawing.Size(218, 29);
            this.txtuserid.TabIndex = 1;
            // 
            // lbid
            // 
            this.lbid.AutoSize = true;
            this.lbid.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.lbid.Location = new System.Drawing.Point(151, 27);
            this.lbid.Name = "lbid";
            this.lbid.Size = new System.Drawing.Size(90, 21);
            this.lbid.TabIndex = 0;
            this.lbid.Text = "登录用户：";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnShowLog);
            this.panel1.Controls.Add(this.picRS);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(100, 10);
            this.panel1.Margin = new System.Windows.Forms.Padding(100, 10, 100, 10);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(678, 80);
            this.panel1.TabIndex = 0;
            // 
            // btnShowLog
            // 
            this.btnShowLog.BackColor = System.Drawing.Color.Transparent;
            this.btnShowLog.CoExist = false;
            this.btnShowLog.DownFont = new System.Drawing.Font("微软雅黑", 11F);
            this.btnShowLog.ForeColor = System.Drawing.Color.FromArgb(32, 32, 32);
            this.btnShowLog.ImageBak = null;
            this.btnShowLog.ImageOpen = null;
            this.btnShowLog.ImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnShowLog.ImageTextSpacing = 0;
            this.btnShowLog.IsBorderShow = false;
            this.btnShowLog.IsBorderSplit = false;
            this.btnShowLog.IsDirection = false;
            this.btnShowLog.IsDrawBorder = true;
            this.btnShowLog.IsGrass = false;
            this.btnShowLog.IsLocked = false;
            this.btnShowLog.IsPDTable = false;
            this.btnShowLog.IsShowNum = false;
            this.btnShowLog.IsShowPrint = false;
            this.btnShowLog.IsShowStr = false;
            this.btnShowLog.IsSumTable = false;
            this.btnShowLog.Location = new System.Drawing.Point(364, 19);
            this.btnShowLog.MyFont = new System.Drawing.Font("微软雅黑", 12F);
            this.btnShowLog.MyForeColor = System.Drawing.Color.Empty;
            this.btnShowLog.MyText = "查看推送日志";
            this.btnShowLog.MyUpTextMenu = false;
            this.btnShowLog.MyUpTextPos = false;
            this.btnShowLog.Name = "btnShowLog";
            this.btnShowLog.NumValue = null;
            this.btnShowLog.PDTableText = null;
            this.btnShowLog.Selected = false;
            this.btnShowLog.Size = new System.Drawing.Size(113, 37);
            this.btnShowLog.SplitColor = System.Drawing.Color.Empty;
            this.btnShowLog.StrValue = null;
            this.btnShowLog.TabIndex = 15;
            this.btnShowLog.TableText = null;
            this.btnShowLog.TabStop = false;
            this.btnShowLog.Tag1 = null;
            this.btnShowLog.UpFont = new System.Drawing.Font("微软雅黑", 10F);
            this.btnShowLog.Click += new System.EventHandler(this.btnShowLog_Click);
            // 
            // picRS
            // 
            this.picRS.Image = global::EVMETOR.ServerManagement.Properties.Resources.p_Close;
            this.picRS.Location = new System.Drawing.Point(259, 19);
            this.picRS.Name = "picRS";
            this.picRS.Size = new System.Drawing.Size(61, 37);
            this.picRS.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picRS.TabIndex = 2;
            this.picRS.TabStop = false;
            this.picRS.Click += new System.EventHandler(this.picRS_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.label6.Location = new System.Drawing.Point(119, 27);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(106, 21);
            this.label6.TabIndex = 1;
            this.label6.Text = "是否启用推送";
            // 
            // UCMessage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "UCMessage";
            this.Size = new System.Drawing.Size(878, 501);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.pbSetting.ResumeLayout(false);
            this.pbSetting.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnClear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSave)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnShowLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRS)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.GroupBox pbSetting;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox txtuserid;
        private System.Windows.Forms.Label lbid;
        private System.Windows.Forms.TextBox txturl;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtname;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtpass;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtIntal;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.LinkLabel lkjxt;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.PictureBox picRS;
        private EVMETOR.Win.Controls.ButtonForPos btnClear;
        private EVMETOR.Win.Controls.ButtonForPos btnSave;
        private EVMETOR.Win.Controls.ButtonForPos btnShowLog;
        private System.Windows.Forms.TextBox txtTel;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
    }
}
