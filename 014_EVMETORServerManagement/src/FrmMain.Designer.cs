namespace EVMETOR.ServerManagement
{
    partial class FrmMain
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.panMain = new System.Windows.Forms.Panel();
            this.tbMain = new System.Windows.Forms.TableLayoutPanel();
            this.panTitle = new System.Windows.Forms.Panel();
            this.tcTitle = new EVMETOR.Win.Controls.TableLayoutContainer();
            this.panWarn = new System.Windows.Forms.Panel();
            this.btnWarn = new EVMETOR.Win.Controls.ButtonForPos();
            this.panShop = new System.Windows.Forms.Panel();
            this.btnShops = new EVMETOR.Win.Controls.ButtonForPos();
            this.panCommn = new System.Windows.Forms.Panel();
            this.btnCommon = new EVMETOR.Win.Controls.ButtonForPos();
            this.panHome = new System.Windows.Forms.Panel();
            this.btnHome = new EVMETOR.Win.Controls.ButtonForPos();
            this.panTop = new System.Windows.Forms.Panel();
            this.tpTop = new System.Windows.Forms.TableLayoutPanel();
            this.picSetting = new System.Windows.Forms.PictureBox();
            this.picTop = new System.Windows.Forms.PictureBox();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.picMin = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.tbMain.SuspendLayout();
            this.panTitle.SuspendLayout();
            this.tcTitle.SuspendLayout();
            this.panWarn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnWarn)).BeginInit();
            this.panShop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnShops)).BeginInit();
            this.panCommn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnCommon)).BeginInit();
            this.panHome.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnHome)).BeginInit();
            this.panTop.SuspendLayout();
            this.tpTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSetting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMin)).BeginInit();
            this.SuspendLayout();
            // 
            // panMain
            // 
            this.panMain.BackColor = System.Drawing.Color.White;
            this.panMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panMain.Location = new System.Drawing.Point(3, 124);
            this.panMain.Name = "panMain";
            this.panMain.Size = new System.Drawing.Size(1074, 531);
            this.panMain.TabIndex = 1;
            // 
            // tbMain
            // 
            this.tbMain.ColumnCount = 1;
            this.tbMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tbMain.Controls.Add(this.panTitle, 0, 1);
            this.tbMain.Controls.Add(this.panTop, 0, 0);
            this.tbMain.Controls.Add(this.panMain, 0, 2);
            this.tbMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbMain.Location = new System.Drawing.Point(0, 0);
            this.tbMain.Name = "tbMain";
            this.tbMain.RowCount = 3;
            this.tbMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5.555555F));
            this.tbMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            this.tbMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 94.44444F));
            this.tbMain.Size = new System.Drawing.Size(1080, 658);
            this.tbMain.TabIndex = 0;
            // 
            // panTitle
            // 
            this.panTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(185)))), ((int)(((byte)(29)))));
            this.panTitle.Controls.Add(this.tcTitle);
            this.panTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panTitle.Location = new System.Drawing.Point(0, 31);
            this.panTitle.Margin = new System.Windows.Forms.Padding(0);
            this.panTitle.Name = "panTitle";
            this.panTitle.Size = new System.Drawing.Size(1080, 90);
            this.panTitle.TabIndex = 0;
            // 
            // tcTitle
            // 
            this.tcTitle.ColumnCount = 8;
            this.tcTitle.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tcTitle.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tcTitle.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tcTitle.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tcTitle.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tcTitle.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tcTitle.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tcTitle.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tcTitle.Controls.Add(this.panWarn, 4, 0);
            this.tcTitle.Controls.Add(this.panShop, 3, 0);
            this.tcTitle.Controls.Add(this.panCommn, 2, 0);
            this.tcTitle.Controls.Add(this.panHome, 1, 0);
            this.tcTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcTitle.Location = new System.Drawing.Point(0, 0);
            this.tcTitle.Margin = new System.Windows.Forms.Padding(0);
            this.tcTitle.Name = "tcTitle";
            this.tcTitle.RowCount = 1;
            this.tcTitle.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tcTitle.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            this.tcTitle.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            this.tcTitle.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            this.tcTitle.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            this.tcTitle.Size = new System.Drawing.Size(1080, 90);
            this.tcTitle.TabIndex = 0;
            // 
            // panWarn
            // 
            this.panWarn.Controls.Add(this.btnWarn);
            this.panWarn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panWarn.Location = new System.Drawing.Point(320, 0);
            this.panWarn.Margin = new System.Windows.Forms.Padding(0);
            this.panWarn.Name = "panWarn";
            this.panWarn.Size = new System.Drawing.Size(100, 90);
            this.panWarn.TabIndex = 5;
            // 
            // btnWarn
            // 
            this.btnWarn.BackColor = System.Drawing.Color.Transparent;
            this.btnWarn.BaseColor = System.Drawing.Color.Transparent;
            this.btnWarn.CoExist = false;
            this.btnWarn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnWarn.DownFont = new System.Drawing.Font("微软雅黑", 11F);
            this.btnWarn.FocusChanged = true;
            this.btnWarn.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.btnWarn.Image = global::EVMETOR.ServerManagement.Properties.Resources.未标题_1_42;
            this.btnWarn.ImageBak = global::EVMETOR.ServerManagement.Properties.Resources.未标题_1_42;
            this.btnWarn.ImageLocation = "";
            this.btnWarn.ImageOpen = null;
            this.btnWarn.ImagePart = true;
            this.btnWarn.ImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnWarn.ImageTextSpacing = 2;
            this.btnWarn.ImageWidth = 48;
            this.btnWarn.IsBorderShow = false;
            this.btnWarn.IsBorderSplit = false;
            this.btnWarn.IsDirection = false;
            this.btnWarn.IsDrawBorder = false;
            this.btnWarn.IsGrass = false;
            this.btnWarn.IsLocked = false;
            this.btnWarn.IsPDTable = false;
            this.btnWarn.IsShowNum = false;
            this.btnWarn.IsShowPrint = false;
            this.btnWarn.IsShowStr = false;
            this.btnWarn.IsSumTable = false;
            this.btnWarn.Location = new System.Drawing.Point(0, 0);
            this.btnWarn.Margin = new System.Windows.Forms.Padding(0);
            this.btnWarn.MyFont = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnWarn.MyForeColor = System.Drawing.Color.White;
            this.btnWarn.MyText = "报警管理";
            this.btnWarn.MyUpTextMenu = false;
            this.btnWarn.MyUpTextPos = false;
            this.btnWarn.MyUpTextPosAlignment = "0";
            this.btnWarn.Name = "btnWarn";
            this.btnWarn.NumValue = null;
            this.btnWarn.PDTableText = null;
            this.btnWarn.Radius = 4;
            this.btnWarn.Selected = false;
            this.btnWarn.Size = new System.Drawing.Size(100, 90);
            this.btnWarn.SplitColor = System.Drawing.Color.Empty;
            this.btnWarn.StrValue = null;
            this.btnWarn.TabIndex = 0;
            this.btnWarn.TableText = null;
            this.btnWarn.TabStop = false;
            this.btnWarn.Tag1 = null;
            this.btnWarn.UpFont = new System.Drawing.Font("微软雅黑", 10F);
            this.btnWarn.Click += new System.EventHandler(this.btnWarn_Click);
            // 
            // panShop
            // 
            this.panShop.Controls.Add(this.btnShops);
            this.panShop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panShop.Location = new System.Drawing.Point(220, 0);
            this.panShop.Margin = new System.Windows.Forms.Padding(0);
            this.panShop.Name = "panShop";
            this.panShop.Size = new System.Drawing.Size(100, 90);
            this.panShop.TabIndex = 6;
            // 
            // btnShops
            // 
            this.btnShops.BackColor = System.Drawing.Color.Transparent;
            this.btnShops.BaseColor = System.Drawing.Color.Transparent;
            this.btnShops.CoExist = false;
            this.btnShops.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnShops.DownFont = new System.Drawing.Font("微软雅黑", 11F);
            this.btnShops.FocusChanged = true;
            this.btnShops.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.btnShops.Image = global::EVMETOR.ServerManagement.Properties.Resources.未标题_1_39;
            this.btnShops.ImageBak = ((System.Drawing.Image)(resources.GetObject("btnShops.ImageBak")));
            this.btnShops.ImageLocation = "";
            this.btnShops.ImageOpen = null;
            this.btnShops.ImagePart = true;
            this.btnShops.ImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnShops.ImageTextSpacing = 2;
            this.btnShops.ImageWidth = 48;
            this.btnShops.IsBorderShow = false;
            this.btnShops.IsBorderSplit = false;
            this.btnShops.IsDirection = false;
            this.btnShops.IsDrawBorder = false;
            this.btnShops.IsGrass = false;
            this.btnShops.IsLocked = false;
            this.btnShops.IsPDTable = false;
            this.btnShops.IsShowNum = false;
            this.btnShops.IsShowPrint = false;
            this.btnShops.IsShowStr = false;
            this.btnShops.IsSumTable = false;
            this.btnShops.Location = new System.Drawing.Point(0, 0);
            this.btnShops.Margin = new System.Windows.Forms.Padding(0);
            this.btnShops.MyFont = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnShops.MyForeColor = System.Drawing.Color.White;
            this.btnShops.MyText = "商户管理";
            this.btnShops.MyUpTextMenu = false;
            this.btnShops.MyUpTextPos = false;
            this.btnShops.MyUpTextPosAlignment = "0";
            this.btnShops.Name = "btnShops";
            this.btnShops.NumValue = null;
            this.btnShops.PDTableText = null;
            this.btnShops.Radius = 4;
            this.btnShops.Selected = false;
            this.btnShops.Size = new System.Drawing.Size(100, 90);
            this.btnShops.SplitColor = System.Drawing.Color.Empty;
            this.btnShops.StrValue = null;
            this.btnShops.TabIndex = 0;
            this.btnShops.TableText = null;
            this.btnShops.TabStop = false;
            this.btnShops.Tag1 = null;
            this.btnShops.UpFont = new System.Drawing.Font("微软雅黑", 10F);
            this.btnShops.Click += new System.EventHandler(this.btnShopService_Click);
            // 
            // panCommn
            // 
            this.panCommn.Controls.Add(this.btnCommon);
            this.panCommn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panCommn.Location = new System.Drawing.Point(120, 0);
            this.panCommn.Margin = new System.Windows.Forms.Padding(0);
            this.panCommn.Name = "panCommn";
            this.panCommn.Size = new System.Drawing.Size(100, 90);
            this.panCommn.TabIndex = 5;
            // 
            // btnCommon
            // 
            this.btnCommon.BackColor = System.Drawing.Color.Transparent;
            this.btnCommon.BaseColor = System.Drawing.Color.Transparent;
            this.btnCommon.CoExist = false;
            this.btnCommon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnCommon.DownFont = new System.Drawing.Font("微软雅黑", 11F);
            this.btnCommon.FocusChanged = true;
            this.btnCommon.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.btnCommon.Image = global::EVMETOR.ServerManagement.Properties.Resources.未标题_1_36;
            this.btnCommon.ImageBak = ((System.Drawing.Image)(resources.GetObject("btnCommon.ImageBak")));
            this.btnCommon.ImageLocation = "";
            this.btnCommon.ImageOpen = null;
            this.btnCommon.ImagePart = true;
            this.btnCommon.ImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnCommon.ImageTextSpacing = 2;
            this.btnCommon.ImageWidth = 48;
            this.btnCommon.IsBorderShow = false;
            this.btnCommon.IsBorderSplit = false;
            this.btnCommon.IsDirection = false;
            this.btnCommon.IsDrawBorder = false;
            this.btnCommon.IsGrass = false;
            this.btnCommon.IsLocked = false;
            this.btnCommon.IsPDTable = false;
            this.btnCommon.IsShowNum = false;
            this.btnCommon.IsShowPrint = false;
            this.btnCommon.IsShowStr = false;
            this.btnCommon.IsSumTable = false;
            this.btnCommon.Location = new System.Drawing.Point(0, 0);
            this.btnCommon.Margin = new System.Windows.Forms.Padding(0);
            this.btnCommon.MyFont = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCommon.MyForeColor = System.Drawing.Color.White;
            this.btnCommon.MyText = "通用管理";
            this.btnCommon.MyUpTextMenu = false;
            this.btnCommon.MyUpTextPos = false;
            this.btnCommon.MyUpTextPosAlignment = "0";
            this.btnCommon.Name = "btnCommon";
            this.btnCommon.NumValue = null;
            this.btnCommon.PDTableText = null;
            this.btnCommon.Radius = 4;
            this.btnCommon.Selected = false;
            this.btnCommon.Size = new System.Drawing.Size(100, 90);
            this.btnCommon.SplitColor = System.Drawing.Color.Empty;
            this.btnCommon.StrValue = null;
            this.btnCommon.TabIndex = 0;
            this.btnCommon.TableText = null;
            this.btnCommon.TabStop = false;
            this.btnCommon.Tag1 = null;
            this.btnCommon.UpFont = new System.Drawing.Font("微软雅黑", 10F);
            this.btnCommon.Click += new System.EventHandler(this.btnCommonService_Click);
            // 
            // panHome
            // 
            this.panHome.Controls.Add(this.btnHome);
            this.panHome.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panHome.Location = new System.Drawing.Point(20, 0);
            this.panHome.Margin = new System.Windows.Forms.Padding(0);
            this.panHome.Name = "panHome";
            this.panHome.Size = new System.Drawing.Size(100, 90);
            this.panHome.TabIndex = 4;
            // 
            // btnHome
            // 
            this.btnHome.BackColor = System.Drawing.Color.Transparent;
            this.btnHome.BaseColor = System.Drawing.Color.Transparent;
            this.btnHome.CoExist = false;
            this.btnHome.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnHome.DownFont = new System.Drawing.Font("微软雅黑", 11F);
            this.btnHome.FocusChanged = true;
            this.btnHome.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.btnHome.Image = ((System.Drawing.Image)(resources.GetObject("btnHome.Image")));
            this.btnHome.ImageBak = ((System.Drawing.Image)(resources.GetObject("btnHome.ImageBak")));
            this.btnHome.ImageLocation = "";
            this.btnHome.ImageOpen = null;
            this.btnHome.ImagePart = true;
            this.btnHome.ImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnHome.ImageTextSpacing = 2;
            this.btnHome.ImageWidth = 48;
            this.btnHome.IsBorderShow = false;
            this.btnHome.IsBorderSplit = false;
            this.btnHome.IsDirection = false;
            this.btnHome.IsDrawBorder = false;
            this.btnHome.IsGrass = false;
            this.btnHome.IsLocked = false;
            this.btnHome.IsPDTable = false;
            this.btnHome.IsShowNum = false;
            this.btnHome.IsShowPrint = false;
            this.btnHome.IsShowStr = false;
            this.btnHome.IsSumTable = false;
            this.btnHome.Location = new System.Drawing.Point(0, 0);
            this.btnHome.Margin = new System.Windows.Forms.Padding(0);
            this.btnHome.MyFont = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnHome.MyForeColor = System.Drawing.Color.White;
            this.btnHome.MyText = "产品体检";
            this.btnHome.MyUpTextMenu = false;
            this.btnHome.MyUpTextPos = false;
            this.btnHome.MyUpTextPosAlignment = "0";
            this.btnHome.Name = "btnHome";
            this.btnHome.NumValue = null;
            this.btnHome.PDTableText = null;
            this.btnHome.Radius = 4;
            this.btnHome.Selected = false;
            this.btnHome.Size = new System.Drawing.Size(100, 90);
            this.btnHome.SplitColor = System.Drawing.Color.Empty;
            this.btnHome.StrValue = null;
            this.btnHome.TabIndex = 0;
            this.btnHome.TableText = null;
            this.btnHome.TabStop = false;
            this.btnHome.Tag1 = null;
            this.btnHome.UpFont = new System.Drawing.Font("微软雅黑", 10F);
            this.btnHome.Click += new System.EventHandler(this.btnHome_Click);
            // 
            // panTop
            // 
            this.panTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(185)))), ((int)(((byte)(29)))));
            this.panTop.Controls.Add(this.tpTop);
            this.panTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panTop.Location = new System.Drawing.Point(0, 0);
            this.panTop.Margin = new System.Windows.Forms.Padding(0);
            this.panTop.Name = "panTop";
            this.panTop.Size = new System.Drawing.Size(1080, 31);
            this.panTop.TabIndex = 4;
            this.panTop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Start_MouseDown);
            // 
            // tpTop
            // 
            this.tpTop.ColumnCount = 6;
            this.tpTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tpTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tpTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 80F));
            this.tpTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tpTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tpTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tpTop.Controls.Add(this.picSetting, 3, 0);
            this.tpTop.Controls.Add(this.picTop, 0, 0);
            this.tpTop.Controls.Add(this.picClose, 5, 0);
            this.tpTop.Controls.Add(this.picMin, 4, 0);
            this.tpTop.Controls.Add(this.label1, 1, 0);
            this.tpTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tpTop.Location = new System.Drawing.Point(0, 0);
            this.tpTop.Name = "tpTop";
            this.tpTop.RowCount = 1;
            this.tpTop.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tpTop.Size = new System.Drawing.Size(1080, 31);
            this.tpTop.TabIndex = 0;
            this.tpTop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Start_MouseDown);
            // 
            // picSetting
            // 
            this.picSetting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picSetting.Image = global::EVMETOR.ServerManagement.Properties.Resources._12_06;
            this.picSetting.Location = new System.Drawing.Point(963, 3);
            this.picSetting.Name = "picSetting";
            this.picSetting.Size = new System.Drawing.Size(34, 25);
            this.picSetting.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picSetting.TabIndex = 4;
            this.picSetting.TabStop = false;
            // 
            // picTop
            // 
            this.picTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picTop.Image = global::EVMETOR.ServerManagement.Properties.Resources._12_03;
            this.picTop.Location = new System.Drawing.Point(3, 3);
            this.picTop.Name = "picTop";
            this.picTop.Size = new System.Drawing.Size(34, 25);
            this.picTop.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picTop.TabIndex = 1;
            this.picTop.TabStop = false;
            // 
            // picClose
            // 
            this.picClose.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picClose.Image = global::EVMETOR.ServerManagement.Properties.Resources._12_06;
            this.picClose.Location = new System.Drawing.Point(1043, 3);
            this.picClose.Name = "picClose";
            this.picClose.Size = new System.Drawing.Size(34, 25);
            this.picClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picClose.TabIndex = 0;
            this.picClose.TabStop = false;
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // picMin
            // 
            this.picMin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picMin.Image = global::EVMETOR.ServerManagement.Properties.Resources._12_09;
            this.picMin.Location = new System.Drawing.Point(1003, 3);
            this.picMin.Name = "picMin";
            this.picMin.Size = new System.Drawing.Size(34, 25);
            this.picMin.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picMin.TabIndex = 2;
            this.picMin.TabStop = false;
            this.picMin.Click += new System.EventHandler(this.picMin_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(43, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(178, 31);
            this.label1.TabIndex = 3;
            this.label1.Text = "星食客服务器管理工具";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // timer1
            // 
            this.timer1.Interval = 300000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1080, 658);
            this.Controls.Add(this.tbMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "星食客管理工具";
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.tbMain.ResumeLayout(false);
            this.panTitle.ResumeLayout(false);
            this.tcTitle.ResumeLayout(false);
            this.panWarn.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnWarn)).EndInit();
            this.panShop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnShops)).EndInit();
            this.panCommn.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnCommon)).EndInit();
            this.panHome.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnHome)).EndInit();
            this.panTop.ResumeLayout(false);
            this.tpTop.ResumeLayout(false);
            this.tpTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSetting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMin)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panMain;
        private System.Windows.Forms.TableLayoutPanel tbMain;
        private System.Windows.Forms.Panel panTitle;
        private System.Windows.Forms.Panel panTop;
        private System.Windows.Forms.TableLayoutPanel tpTop;
        private System.Windows.Forms.PictureBox picTop;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.PictureBox picMin;
        private System.Windows.Forms.Label label1;
        private EVMETOR.Win.Controls.TableLayoutContainer tcTitle;
        private EVMETOR.Win.Controls.ButtonForPos btnHome;
        private System.Windows.Forms.Panel panHome;
        private System.Windows.Forms.Panel panWarn;
        private EVMETOR.Win.Controls.ButtonForPos btnWarn;
        private System.Windows.Forms.Panel panShop;
        private EVMETOR.Win.Controls.ButtonForPos btnShops;
        private System.Windows.Forms.Panel panCommn;
        private EVMETOR.Win.Controls.ButtonForPos btnCommon;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.PictureBox picSetting;
    }
}
