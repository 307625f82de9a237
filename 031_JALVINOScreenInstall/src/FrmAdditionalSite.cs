/*
 * Wizard step where the user picks a product and an existing or new IIS site. The chosen product's
 * Value is written into InstallConfig.Current. The next form then opens modally, with this form as
 * its previous step.
 */
using JALVINO.Screen.Install.InsHelper;
using JALVINO.Screen.Install.Model;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace JALVINO.Screen.Install
{
    public partial class FrmAdditionalSite : FrmBase
    {
        /// <summary>
        /// First-step variant: there is no previous form to return to, so the back button is
        /// hidden.
        /// </summary>
        public FrmAdditionalSite()
        {
            InitializeComponent();
            lblTitle.Text = "选择";
            _previousForm = null;
            btnPrevious.Visible = false;
        }
        public FrmAdditionalSite(Form previousForm)
        {
            InitializeComponent();
            _previousForm = previousForm;
            lblTitle.Text = "选择";
        }
        private void btnPrevious_Click(object sender, EventArgs e)
        {
            _previousForm.Show();
            this.Close();
        }

        private void FrmAdditionalSite_Load(object sender, EventArgs e)
        {
            // SelectedIndex is set on the designer's two items, then DataSource swaps in a
            // one-entry ItemModel list, so btnNext_Click's cast to ItemModel has an item to read.
            this.cbmProductType.SelectedIndex = 0;
            this.rbExist.Checked = true;
            List<ItemModel> list = new List<ItemModel>();
            list.Add(new ItemModel { Text = "汇食客9", Value = "HSK9" });

            this.cbmProductType.DataSource = list;
            this.cbmProductType.ValueMember = "Value";
            this.cbmProductType.DisplayMember = "Text";
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            InstallConfig.Current.ProductName = (this.cbmProductType.SelectedItem as ItemModel).Value;

            if (this.rbNew.Checked)
            {
                FrmNewSite fp = new FrmNewSite(this);
                this.Hide();
                fp.ShowDialog();
            }
            else
            {
                FrmOldSite fp = new FrmOldSite(this);
                this.Hide();
                fp.ShowDialog();
            }
        }
    }
}
