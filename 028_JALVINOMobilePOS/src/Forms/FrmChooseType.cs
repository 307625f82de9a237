/*
 * A dialog that picks which dish series, or in Cookbook mode which single cookbook layout, a
 * device should download. The constructor stores the device id and mode, Load sets the caption and
 * binds the list from DishSeriesBLL to the grid, and checkbox edits write straight into each
 * model's Choosed flag. OK hands the whole list back to the BLL to save and closes with OK only
 * when that succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using JALVINO.MobilePOS.BLL;
using JALVINO.MobilePOS.Models;
using JALVINO.MobilePOS.Common;

namespace JALVINO.MobilePOS.Forms
{
    public class FrmChooseType : Form
    {
        public string DeviceId { get; private set; }

        public DishSeriesDisplayMode DisplayMode { get; private set; }

        private DishSeriesBLL _dishSeriesBLL;

        private System.ComponentModel.IContainer components = null;
        private Button btnOK;
        private Button btnCancel;
        private DataGridView dgvList;
        private Button btnAll;
        private Button btnRchoose;
        private DataGridViewCheckBoxColumn cloChoose;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn colseries;

        public FrmChooseType(string deviceId, DishSeriesDisplayMode displayMode)
        {
            InitializeComponent();
            this.DeviceId = deviceId;
            this.DisplayMode = displayMode;
            _dishSeriesBLL = new DishSeriesBLL();

            var res = new System.Resources.ResourceManager(typeof(JALVINO.MobilePOS.Manage.Properties.Resources));
            this.Icon = (System.Drawing.Icon)res.GetObject("app");

            // Only the three designer columns appear, bound by DataPropertyName to Choosed, No and
            // Name.
            this.dgvList.AutoGenerateColumns = false;
        }

        private void FrmChooseType_Load(object sender, EventArgs e)
        {
            if (this.DisplayMode == DishSeriesDisplayMode.Original ||
                this.DisplayMode == DishSeriesDisplayMode.Custom)
            {
                this.Text = "请选择菜品类别";
            }
            // Cookbook mode allows one choice, so the select-all and select-none buttons are
            // hidden. Modes other than the three checked keep the designer caption.
            if (this.DisplayMode == DishSeriesDisplayMode.Cookbook)
            {
                this.Text = "请选择菜谱版式名称";
                this.btnAll.Visible = false;
                this.btnRchoose.Visible = false;
            }
            this.LoadData();
        }

        private void LoadData()
        {
            IList<DishSeriesModel> dataSource = this._dishSeriesBLL.GetDownloadDishSeries(
                this.DisplayMode, this.DeviceId);

            // The grid edits these model objects in place, so btnOK reads the user's choices back
            // from the same list.
            this.dgvList.DataSource = dataSource;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            var list = this.dgvList.DataSource as IList<DishSeriesModel>;
            // The whole list goes to the BLL, unchosen rows included, together with the mode and
            // the device id.
            bool result = this._dishSeriesBLL.SetDeviceDownloadDishSeries(list,this.DisplayMode,this.DeviceId);
            if (result)
            {
                MessageBox.Show("设置成功!", MobilePosConfig.Current.CurrentProductName);
                // Setting DialogResult closes the modal dialog. On failure the dialog stays open
                // so the user can try again.
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show("设置失败!", MobilePosConfig.Current.CurrentProductName);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void btnAll_Click(object sender, System.EventArgs e)
        {
            var list = this.dgvList.DataSource as IList<DishSeriesModel>;
            // ToList copies only the references, so ForEach changes the bound models. Refresh then
            // repaints the checkboxes to match.
            list.ToList().ForEach(x => { x.Choosed = true; });
            this.dgvList.Refresh();
        }

        private void btnRchoose_Click(object sender, System.EventArgs e)
        {
            var list = this.dgvList.DataSource as IList<DishSeriesModel>;
            list.ToList().ForEach(x => { x.Choosed = false; });
            this.dgvList.Refresh();
        }
        /// <summary>
        /// 画行号
        /// </summary>
        private void dgv_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView dgv = sender as DataGridView;
            if (dgv != null)
            {
                // Row numbers are 1-based, so RowIndex 0 is drawn as "1".
                object o = e.RowIndex + 1;
                //调整行索引的显示位置
                Rectangle rectangle = new Rectangle
                {
                    X = e.RowBounds.Location.X,
                    Y = e.RowBounds.Location.Y,
                    Width = dgv.RowHeadersWidth - 4,
                    Height = e.RowBounds.Height
                };
                // The width is the header width minus 4, which keeps the right-aligned number off
                // the header's right edge.
                TextRenderer.DrawText(e.Graphics, o.ToString(), dgv.RowHeadersDefaultCellStyle.Font, rectangle, dgv.RowHeadersDefaultCellStyle.ForeColor, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
            }
        }

        /// <summary>
        /// 单选菜谱设置下载
        /// </summary>
        private void dgvList_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (this.DisplayMode == DishSeriesDisplayMode.Cookbook)
            {
                // A RowIndex of -1 means the header row, which has no bound item.
                if (e.RowIndex < 0) return;
                if (this.dgvList.Columns[e.ColumnIndex].Name != "cloChoose") return;
                try
                {
                    var list = this.dgvList.DataSource as IList<DishSeriesModel>;
                    // Every row is cleared and then the edited row is set, so exactly one row
                    // stays chosen. Unticking the chosen row therefore ticks it again.
                    list.ToList().ForEach(x => { x.Choosed = false; });

                    var thisRow = this.dgvList.Rows[e.RowIndex].DataBoundItem as DishSeriesModel;
                    thisRow.Choosed = true;

                    this.dgvList.Refresh();
                }
                catch (Exception ex)
                {
                    // A failure here is shown to the user and not rethrown, so the grid keeps
                    // whatever state it reached.
                    MessageBox.Show("系统异常！设置失败！" + ex.Message + "," + ex.Source, MobilePosConfig.Current.CurrentProductName);
                }
            }
        }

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
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.dgvList = new DataGridView();
            this.btnAll = new Button();
            this.btnRchoose = new Button();
            this.cloChoose = new DataGridViewCheckBoxColumn();
            this.Column1 = new DataGridViewTextBoxColumn();
            this.colseries = new DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgvList)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.BackColor = Color.Transparent;
            this.btnOK.Location = new Point(284, 362);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 27);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = Color.Transparent;
            this.btnCancel.Location = new Point(365, 362);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 27);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // dgvList
            // 
            this.dgvList.AllowUserToAddRows = false;
            this.dgvList.AllowUserToDeleteRows = false;
            this.dgvList.AllowUserToOrderColumns = true;
            this.dgvList.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = Color.OldLace;
            this.dgvList.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvList.BackgroundColor = Color.White;
            this.dgvList.BorderStyle = BorderStyle.Fixed3D;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = SystemColors.Control;
            dataGridViewCellStyle2.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
            this.dgvList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvList.Columns.AddRange(new DataGridViewColumn[] {
            this.cloChoose,
            this.Column1,
            this.colseries});
            this.dgvList.Location = new Point(12, 3);
            this.dgvList.MultiSelect = false;
            this.dgvList.Name = "dgvList";
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = SystemColors.Control;
            dataGridViewCellStyle3.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            this.dgvList.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            dataGridViewCellStyle4.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = Color.Gold;
            dataGridViewCellStyle4.SelectionForeColor = Color.DarkRed;
            this.dgvList.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvList.RowTemplate.DefaultCellStyle.ForeColor = SystemColors.WindowText;
            this.dgvList.RowTemplate.DefaultCellStyle.SelectionBackColor = Color.Gold;
            this.dgvList.RowTemplate.DefaultCellStyle.SelectionForeColor = Color.DarkRed;
            this.dgvList.RowTemplate.Height = 23;
            this.dgvList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvList.ShowCellErrors = false;
            this.dgvList.Size = new Size(444, 353);
            this.dgvList.StandardTab = true;
            this.dgvList.TabIndex = 7;
            this.dgvList.CellValueChanged += new DataGridViewCellEventHandler(this.dgvList_CellValueChanged);
            this.dgvList.RowPostPaint += new DataGridViewRowPostPaintEventHandler(this.dgv_RowPostPaint);
            // 
            // btnAll
            // 
            this.btnAll.BackColor = Color.Transparent;
            this.btnAll.Location = new Point(12, 362);
            this.btnAll.Name = "btnAll";
            this.btnAll.Size = new Size(75, 27);
            this.btnAll.TabIndex = 8;
            this.btnAll.Text = "全选";
            this.btnAll.UseVisualStyleBackColor = false;
            this.btnAll.Click += new EventHandler(this.btnAll_Click);
            // 
            // btnRchoose
            // 
            this.btnRchoose.BackColor = Color.Transparent;
            this.btnRchoose.Location = new Point(93, 362);
            this.btnRchoose.Name = "btnRchoose";
            this.btnRchoose.Size = new Size(75, 27);
            this.btnRchoose.TabIndex = 9;
            this.btnRchoose.Text = "全不选";
            this.btnRchoose.UseVisualStyleBackColor = false;
            this.btnRchoose.Click += new EventHandler(this.btnRchoose_Click);
            // 
            // cloChoose
            // 
            this.cloChoose.DataPropertyName = "Choosed";
            this.cloChoose.FalseValue = "False";
            this.cloChoose.HeaderText = "选择";
            this.cloChoose.Name = "cloChoose";
            this.cloChoose.TrueValue = "True";
            this.cloChoose.Width = 80;
            // 
            // Column1
            // 
            this.Column1.DataPropertyName = "No";
            this.Column1.HeaderText = "编码";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // colseries
            // 
            this.colseries.DataPropertyName = "Name";
            this.colseries.FillWeight = 120F;
            this.colseries.HeaderText = "名称";
            this.colseries.Name = "colseries";
            this.colseries.ReadOnly = true;
            this.colseries.Width = 205;
            // 
            // FrmChooseType
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = JALVINO.MobilePOS.Manage.Properties.Resources.formback;
            this.ClientSize = new Size(468, 402);
            this.Controls.Add(this.btnRchoose);
            this.Controls.Add(this.btnAll);
            this.Controls.Add(this.dgvList);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmChooseType";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "选择菜品类别";
            this.Load += new EventHandler(this.FrmChooseType_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvList)).EndInit();
            this.ResumeLayout(false);
        }

    }
}
