/*
 * Reuses the new-site form without its site rows. The user picks an existing IIS site from a list
 * instead, and the install is marked as type 1.
 */
using JALVINO.Screen.Install.InsHelper;
using JALVINO.Screen.Install.Model;
using System;
using System.Windows.Forms;

namespace JALVINO.Screen.Install
{
    /// <summary>
    /// 已有网站：从 IIS 中选一个站点挂靠
    /// </summary>
    public class FrmOldSite : FrmNewSite
    {
        private ComboBox cbmSite;

        public FrmOldSite(Form previousForm) : base(previousForm, false)
        {
            lblTitle.Text = "已有网站";
            // Row 0 was left free by the base constructor; DisplayMember shows each WebSiteModel
            // by its WebSiteName.
            cbmSite = AddRow(0, "选择网站：", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "WebSiteName" });
            Load += FrmOldSite_Load;
        }

        private void FrmOldSite_Load(object sender, EventArgs e)
        {
            try
            {
                // Filled on Load; on failure the error is logged and shown, and the list stays
                // empty.
                cbmSite.DataSource = IISHelper.GetWebSites();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
                MsgInfo.Error("读取IIS站点失败！");
            }
        }

        protected override string InstallType => "1";

        protected override WebSiteModel GetWebSite()
        {
            // Null when nothing is selected, which the base click handler rejects.
            return cbmSite.SelectedItem as WebSiteModel;
        }
    }
}
