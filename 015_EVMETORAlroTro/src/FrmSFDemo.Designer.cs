namespace EVMETOR.AlroTro
{
    partial class FrmSFDemo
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tpMain = new System.Windows.Forms.TableLayoutPanel();
            this.panelRight = new System.Windows.Forms.Panel();
            this.btnGetPath = new System.Windows.Forms.Button();
            this.btnCloseFrm = new System.Windows.Forms.Button();
            this.listViewLog = new System.Windows.Forms.RichTextBox();
            this.btnSetPluginPosition = new System.Windows.Forms.Button();
            this.btnSetPluginShowChild = new System.Windows.Forms.Button();
            this.btnSetPluginVisible = new System.Windows.Forms.Button();
            this.btnClearLog = new System.Windows.Forms.Button();
            this.btnResetIdentify = new System.Windows.Forms.Button();
            this.btnRemoveAllDish = new System.Windows.Forms.Button();
            this.btnClosePlugin = new System.Windows.Forms.Button();
            this.btnGetPluginPara = new System.Windows.Forms.Button();
            this.btnAddDish = new System.Windows.Forms.Button();
            this.btnGetOneDish = new System.Windows.Forms.Button();
            this.btnGetAllDish = new System.Windows.Forms.Button();
            this.btnRemoveOneDish = new System.Windows.Forms.Button();
            this.btnTest = new System.Windows.Forms.Button();
            this.btnInitFrm = new System.Windows.Forms.Button();
            this.panelPlugin = new System.Windows.Forms.Panel();
            this.tpMain.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // tpMain
            // 
            this.tpMain.ColumnCount = 2;
            this.tpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 376F));
            this.tpMain.Controls.Add(this.panelRight, 1, 0);
            this.tpMain.Controls.Add(this.panelPlugin, 0, 0);
            this.tpMain.Cursor = System.Windows.Forms.Cursors.Default;
            this.tpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tpMain.Location = new System.Drawing.Point(0, 0);
            this.tpMain.Name = "tpMain";
            this.tpMain.RowCount = 1;
            this.tpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tpMain.Size = new System.Drawing.Size(1008, 729);
            this.tpMain.TabIndex = 0;
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.btnGetPath);
            this.panelRight.Controls.Add(this.btnCloseFrm);
            this.panelRight.Controls.Add(this.listViewLog);
            this.panelRight.Controls.Add(this.btnSetPluginPosition);
            this.panelRight.Controls.Add(this.btnSetPluginShowChild);
            this.panelRight.Controls.Add(this.btnSetPluginVisible);
            this.panelRight.Controls.Add(this.btnClearLog);
            this.panelRight.Controls.Add(this.btnResetIdentify);
            this.panelRight.Controls.Add(this.btnRemoveAllDish);
            this.panelRight.Controls.Add(this.btnClosePlugin);
            this.panelRight.Controls.Add(this.btnGetPluginPara);
            this.panelRight.Controls.Add(this.btnAddDish);
            this.panelRight.Controls.Add(this.btnGetOneDish);
            this.panelRight.Controls.Add(this.btnGetAllDish);
            this.panelRight.Controls.Add(this.btnRemoveOneDish);
            this.panelRight.Controls.Add(this.btnTest);
            this.panelRight.Controls.Add(this.btnInitFrm);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRight.Location = new System.Drawing.Point(635, 3);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(370, 723);
            this.panelRight.TabIndex = 1;
            // 
            // btnCloseFrm
            // 
            this.btnCloseFrm.Location = new System.Drawing.Point(135, 9);
            this.btnCloseFrm.Name = "btnCloseFrm";
            this.btnCloseFrm.Size = new System.Drawing.Size(102, 34);
            this.btnCloseFrm.TabIndex = 19;
            this.btnCloseFrm.Text = "解除插件嵌入";
            this.btnCloseFrm.UseVisualStyleBackColor = true;
            this.btnCloseFrm.Click += new System.EventHandler(this.btnCloseFrm_Click);
            // 
            // listViewLog
            // 
            this.listViewLog.Location = new System.Drawing.Point(21, 282);
            this.listViewLog.Name = "listViewLog";
            this.listViewLog.Size = new System.Drawing.Size(340, 432);
            this.listViewLog.TabIndex = 18;
            this.listViewLog.Text = "";
            // 
            // btnSetPluginPosition
            // 
            this.btnSetPluginPosition.Location = new System.Drawing.Point(246, 173);
            this.btnSetPluginPosition.Name = "btnSetPluginPosition";
            this.btnSetPluginPosition.Size = new System.Drawing.Size(102, 34);
            this.btnSetPluginPosition.TabIndex = 17;
            this.btnSetPluginPosition.Text = "控制窗体显示大小位置";
            this.btnSetPluginPosition.UseVisualStyleBackColor = true;
            this.btnSetPluginPosition.Click += new System.EventHandler(this.btnSetPluginPosition_Click);
            // 
            // btnSetPluginShowChild
            // 
            this.btnSetPluginShowChild.Location = new System.Drawing.Point(135, 173);
            this.btnSetPluginShowChild.Name = "btnSetPluginShowChild";
            this.btnSetPluginShowChild.Size = new System.Drawing.Size(102, 34);
            this.btnSetPluginShowChild.TabIndex = 16;
            this.btnSetPluginShowChild.Text = "显示管理窗口";
            this.btnSetPluginShowChild.UseVisualStyleBackColor = true;
            this.btnSetPluginShowChild.Click += new System.EventHandler(this.btnSetPluginShowChild_Click);
            // 
            // btnSetPluginVisible
            // 
            this.btnSetPluginVisible.Location = new System.Drawing.Point(21, 173);
            this.btnSetPluginVisible.Name = "btnSetPluginVisible";
            this.btnSetPluginVisible.Size = new System.Drawing.Size(102, 34);
            this.btnSetPluginVisible.TabIndex = 15;
            this.btnSetPluginVisible.Text = "设置插件是否显示";
            this.btnSetPluginVisible.UseVisualStyleBackColor = true;
            this.btnSetPluginVisible.Click += new System.EventHandler(this.btnSetPluginVisible_Click);
            // 
            // btnClearLog
            // 
            this.btnClearLog.Location = new System.Drawing.Point(21, 231);
            this.btnClearLog.Name = "btnClearLog";
            this.btnClearLog.Size = new System.Drawing.Size(102, 34);
            this.btnClearLog.TabIndex = 14;
            this.btnClearLog.Text = "清除日志";
            this.btnClearLog.UseVisualStyleBackColor = true;
            this.btnClearLog.Click += new System.EventHandler(this.btnClearLog_Click);
            // 
            // btnResetIdentify
            // 
            this.btnResetIdentify.Location = new System.Drawing.Point(246, 117);
            this.btnResetIdentify.Name = "btnResetIdentify";
            this.btnResetIdentify.Size = new System.Drawing.Size(102, 34);
            this.btnResetIdentify.TabIndex = 13;
            this.btnResetIdentify.Text = "重新识别";
            this.btnResetIdentify.UseVisualStyleBackColor = true;
            this.btnResetIdentify.Click += new System.EventHandler(this.btnResetIdentify_Click);
            // 
            // btnRemoveAllDish
            // 
            this.btnRemoveAllDish.Location = new System.Drawing.Point(135, 117);
            this.btnRemoveAllDish.Name = "btnRemoveAllDish";
            this.btnRemoveAllDish.Size = new System.Drawing.Size(102, 34);
            this.btnRemoveAllDish.TabIndex = 12;
            this.btnRemoveAllDish.Text = "删除所有菜品";
            this.btnRemoveAllDish.UseVisualStyleBackColor = true;
            this.btnRemoveAllDish.Click += new System.EventHandler(this.btnRemoveAllDish_Click);
            // 
            // btnClosePlugin
            // 
            this.btnClosePlugin.Location = new System.Drawing.Point(135, 231);
            this.btnClosePlugin.Name = "btnClosePlugin";
            this.btnClosePlugin.Size = new System.Drawing.Size(102, 34);
            this.btnClosePlugin.TabIndex = 11;
            this.btnClosePlugin.Text = "退出插件";
            this.btnClosePlugin.UseVisualStyleBackColor = true;
            this.btnClosePlugin.Click += new System.EventHandler(this.btnClosePlugin_Click);
            // 
            // btnGetPluginPara
            // 
            this.btnGetPluginPara.Location = new System.Drawing.Point(246, 9);
            this.btnGetPluginPara.Name = "btnGetPluginPara";
            this.btnGetPluginPara.Size = new System.Drawing.Size(102, 34);
            this.btnGetPluginPara.TabIndex = 10;
            this.btnGetPluginPara.Text = "查询插件参数";
            this.btnGetPluginPara.UseVisualStyleBackColor = true;
            this.btnGetPluginPara.Click += new System.EventHandler(this.btnGetPluginPara_Click);
            // 
            // btnAddDish
            // 
            this.btnAddDish.Location = new System.Drawing.Point(21, 62);
            this.btnAddDish.Name = "btnAddDish";
            this.btnAddDish.Size = new System.Drawing.Size(102, 34);
            this.btnAddDish.TabIndex = 9;
            this.btnAddDish.Text = "更新菜品";
            this.btnAddDish.UseVisualStyleBackColor = true;
            this.btnAddDish.Click += new System.EventHandler(this.btnAddDish_Click);
            // 
            // btnGetOneDish
            // 
            this.btnGetOneDish.Location = new System.Drawing.Point(135, 62);
            this.btnGetOneDish.Name = "btnGetOneDish";
            this.btnGetOneDish.Size = new System.Drawing.Size(102, 34);
            this.btnGetOneDish.TabIndex = 8;
            this.btnGetOneDish.Text = "查询单个菜品";
            this.btnGetOneDish.UseVisualStyleBackColor = true;
            this.btnGetOneDish.Click += new System.EventHandler(this.btnGetOneDish_Click);
            // 
            // btnGetAllDish
            // 
            this.btnGetAllDish.Location = new System.Drawing.Point(246, 62);
            this.btnGetAllDish.Name = "btnGetAllDish";
            this.btnGetAllDish.Size = new System.Drawing.Size(102, 34);
            this.btnGetAllDish.TabIndex = 7;
            this.btnGetAllDish.Text = "查询所有菜品";
            this.btnGetAllDish.UseVisualStyleBackColor = true;
            this.btnGetAllDish.Click += new System.EventHandler(this.btnGetAllDish_Click);
            // 
            // btnRemoveOneDish
            // 
            this.btnRemoveOneDish.Location = new System.Drawing.Point(21, 117);
            this.btnRemoveOneDish.Name = "btnRemoveOneDish";
            this.btnRemoveOneDish.Size = new System.Drawing.Size(102, 34);
            this.btnRemoveOneDish.TabIndex = 6;
            this.btnRemoveOneDish.Text = "删除单个菜品";
            this.btnRemoveOneDish.UseVisualStyleBackColor = true;
            this.btnRemoveOneDish.Click += new System.EventHandler(this.btnRemoveOneDish_Click);
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(339, 242);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(102, 34);
            this.btnTest.TabIndex = 5;
            this.btnTest.Text = "模拟插件嵌入";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Visible = false;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // btnInitFrm
            // 
            this.btnInitFrm.Location = new System.Drawing.Point(21, 9);
            this.btnInitFrm.Name = "btnInitFrm";
            this.btnInitFrm.Size = new System.Drawing.Size(102, 34);
            this.btnInitFrm.TabIndex = 1;
            this.btnInitFrm.Text = "嵌入插件窗体";
            this.btnInitFrm.UseVisualStyleBackColor = true;
            this.btnInitFrm.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // panelPlugin
            // 
            this.panelPlugin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPlugin.Location = new System.Drawing.Point(3, 3);
            this.panelPlugin.Name = "panelPlugin";
            this.panelPlugin.Size = new System.Drawing.Size(626, 723);
            this.panelPlugin.TabIndex = 0;
            // 
            // btnGetPath
            // 
            this.btnGetPath.Location = new System.Drawing.Point(246, 231);
            this.btnGetPath.Name = "btnGetPath";
            this.btnGetPath.Size = new System.Drawing.Size(102, 34);
            this.btnGetPath.TabIndex = 20;
            this.btnGetPath.Text = "获取插件路径";
            this.btnGetPath.UseVisualStyleBackColor = true;
            this.btnGetPath.Click += new System.EventHandler(this.btnGetPath_Click);
            // 
            // FrmSFDemo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 729);
            this.Controls.Add(this.tpMain);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSFDemo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "插件嵌入Demo";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmSFDemo_FormClosed);
            this.Load += new System.EventHandler(this.FrmSFDemo_Load);
            this.tpMain.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tpMain;
        private System.Windows.Forms.Panel panelPlugin;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.Button btnInitFrm;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.Button btnResetIdentify;
        private System.Windows.Forms.Button btnRemoveAllDish;
        private System.Windows.Forms.Button btnClosePlugin;
        private System.Windows.Forms.Button btnGetPluginPara;
        private System.Windows.Forms.Button btnAddDish;
        private System.Windows.Forms.Button btnGetOneDish;
        private System.Windows.Forms.Button btnGetAllDish;
        private System.Windows.Forms.Button btnRemoveOneDish;
        private System.Windows.Forms.Button btnClearLog;
        private System.Windows.Forms.Button btnSetPluginPosition;
        private System.Windows.Forms.Button btnSetPluginShowChild;
        private System.Windows.Forms.Button btnSetPluginVisible;
        private System.Windows.Forms.RichTextBox listViewLog;
        private System.Windows.Forms.Button btnCloseFrm;
        private System.Windows.Forms.Button btnGetPath;
    }
}
