/*
 * Lists a fixed set of database tables in a grid, exports the selected ones to files in a chosen
 * folder, and imports them back. It also has a backup page that passes a server path and the
 * database name to importBll. The grid dgvTables is the shared state: ShowDataSource fills it,
 * chkAll_CheckedChanged rewrites its hidden Selected column, and the export loop,
 * CheckAllFileExists and CheckImport read Selected and NameE row by row. Import runs from
 * btnImport_Click to CheckImport, which re-ticks every row and lets CheckAllFileExists untick rows
 * whose file is missing before the rest are imported.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;

using ImprtCy.BLL;
using ImprtCy.Dal;
using ImprtCy.Model;

namespace ImprtCy
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// Hides chkDel and ticks it, so the delete-before-import option is on without being shown;
        /// btnImport_Click forces it on again anyway.
        /// </summary>
        public FrmMain()
        {
            InitializeComponent();
            chkDel.Visible = false;
            chkDel.Checked = true;
        }

        /// <summary>
        /// The panel sync runs before the connection check, so the right panel shows even on the
        /// early return; in that case the grid stays empty and the file type combo has no
        /// selection.
        /// </summary>
        private void FrmMain_Load(object sender, EventArgs e)
        {
            tbMain_SelectedIndexChanged(null, null);
            // A time-only string parses onto today's date, but later only the time part is read,
            // as HHmmss.
            dtpAutoBack.Value = DateTime.Parse("18:00:00");

            // SICommFunc.db.SqlConn has to be opened before the form loads; this only inspects its
            // state.
            if (SICommFunc.db.SqlConn.State != ConnectionState.Open)
            {
                MessageBox.Show("数据库连接失败！");
                return;
            }
            ShowDataSource(false);
            // "txt" is the only item, so index 0 selects the .txt branch in the export and the
            // file check.
            cmbFileType.SelectedIndex = 0;
            // With the backup tab removed, tpDemo is the only page, so tbMain stays at index 0 and
            // pnlDemo stays visible.
            tbMain.TabPages.Remove(tpBackDb);
            radDemo.Visible = false;
            radDemoWithBusi.Visible = false;
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnGetPath_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                txtFilePath.Text = folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Writes the text "true" or "false" into column index 2, which is Selected as long as
        /// ShowDataSource adds Id, Name, Selected and NameE in that order. Callers pass null
        /// arguments to re-tick every row, and chkAll is left checked by ShowDataSource, so such a
        /// call selects all tables.
        /// </summary>
        private void chkAll_CheckedChanged(object sender, EventArgs e)
        {
            bool isCheck = chkAll.Checked;
            for (int i = 0; i < dgvTables.Rows.Count; i++)
            {
                dgvTables.Rows[i].Cells[2].Value = (isCheck == true) ? "true" : "false";
            }
        }

        /// <summary>
        /// Switching radio buttons raises CheckedChanged on both buttons, so ShowDataSource runs
        /// once from each handler.
        /// </summary>
        private void radDemoWithBusi_CheckedChanged(object sender, EventArgs e)
        {
            ShowDataSource(true);
        }

        private void radDemo_CheckedChanged(object sender, EventArgs e)
        {
            ShowDataSource(false);
        }

        /// <summary>
        /// 显示数据源
        /// </summary>
        /// <param name="isWithBusi"></param>
        private void ShowDataSource(bool isWithBusi)
        {
            // The table list is chosen by radDemo.Checked, not by isWithBusi; the flag only sets
            // the checkbox states below. Ids count up from 1, so the first entry gets Id 1 and the
            // second gets 2.
            List<TableFile> mData = new List<TableFile>();
            Dictionary<string, string> tables = (radDemo.Checked) ? GetDemoTableDict() : GetAllTableDict();
            int id = 1;
            foreach (KeyValuePair<string, string> dict in tables)
            {
                TableFile toAdd = new TableFile();
                toAdd.Id = id++;
                toAdd.Name = dict.Value;
                toAdd.Selected = false;
                toAdd.NameE = dict.Key;
                mData.Add(toAdd);
            }
            //添加列
            dgvTables.Columns.Add(new DataGridViewTextBoxColumn()
            {
                Name = "Id",
                DataPropertyName = "Id",
                HeaderText = "编号",
                ReadOnly = true
            }
            );
            dgvTables.Columns.Add(new DataGridViewTextBoxColumn()
            {
                Name = "Name",
                DataPropertyName = "Name",
                HeaderText = "名称",
                ReadOnly = true
            }
            );
            // Selected is hidden and read-only, so only code changes it, through
            // chkAll_CheckedChanged and CheckAllFileExists; it must stay third for their Cells[2]
            // index.
            dgvTables.Columns.Add(new DataGridViewCheckBoxColumn()
            {
                ReadOnly = true,
                Name = "Selected",
                DataPropertyName = "Selected",
                HeaderText = "选择",
                Visible=false              
            }
            );

            // NameE holds the dictionary key, the database table name, which becomes the file base
            // name and the argument to importDal.
            dgvTables.Columns.Add(new DataGridViewTextBoxColumn()
            {
                Name = "NameE",
                DataPropertyName = "NameE",
                HeaderText = "英文名称",
                Visible = false
            }
            );

            dgvTables.DataSource = mData;
            dgvTables.Columns["Id"].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            dgvTables.Columns["Name"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgvTables.Columns["Selected"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            // Both branches tick chkAll; assigning Checked raises chkAll_CheckedChanged only when
            // the value changes, which then marks every row "true".
            if (isWithBusi)
            {
                chkAll.Enabled = false;
                chkDel.Enabled = false;
                chkAll.Checked = true;
                chkDel.Checked = true;
                dgvTables.ReadOnly = true;
            }
            else
            {
                chkAll.Enabled = false;
                chkDel.Enabled = true;
                chkAll.Checked = true;
                chkDel.Checked = false;
                dgvTables.ReadOnly = false;
                chkAll.Visible = false;
            }
        }

        /// <summary>
        /// tabcontrol
        /// 切换时隐藏或显示相关选项框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is tpDemo; any other index is the backup page. The two panels sit in the
            // same place, so exactly one is shown.
            if (tbMain.SelectedIndex == 0)
            {
                pnlDemo.Visible = true;
                pnlBack.Visible = false;
            }
            else
            {
                pnlDemo.Visible = false;
                pnlBack.Visible = true;
            }
        }

        /// <summary>
        /// Keys are database table names and values are display names. Dictionary.Add throws on a
        /// duplicate key, so each table can appear only once; the last two entries reuse display
        /// names under different keys.
        /// </summary>
        private Dictionary<string, string> GetDemoTableDict()
        {
            Dictionary<string, string> demoTables = new Dictionary<string, string>();
            demoTables.Add("cybr_bt_dish_series", "品项大类");
            demoTables.Add("cybr_bt_dish_type", "品项小类");
            demoTables.Add("cybr_bt_dish_unit", "品项单位");
            demoTables.Add("cybr_bt_dish", "品项资料");
            demoTables.Add("cybr_bt_dish_spec", "品项规格资料");
            demoTables.Add("cybr_bt_dish_suit", "套餐明细设置");
            demoTables.Add("cybr_bt_dish_suititem", "套餐资料");
            demoTables.Add("cybr_bt_project", "折扣方案");
            demoTables.Add("cybr_bt_project_detail", "折扣方案明细设置");
            demoTables.Add("cybr_bt_bustype", "市别资料");
            demoTables.Add("cybr_sys_company", "公司信息");
            demoTables.Add("cybr_sys_dept", "行政部门资料");
            demoTables.Add("cybr_sys_emp", "员工资料");
            demoTables.Add("cybr_sys_operator", "操作员资料");
            demoTables.Add("cybr_sys_oper_role", "角色资料");
            demoTables.Add("cybr_cp_memo_type", "做法类型资料");
            demoTables.Add("cybr_cp_memo", "做法资料");
            demoTables.Add("cybr_cp_dish_memo", "品项做法关联资料");
            demoTables.Add("t_stbr_material_series", "原料大类");
            demoTables.Add("t_stbr_material_type", "原料小类");
            demoTables.Add("t_stbr_material_unit", "原料单位表");
            demoTables.Add("t_stbr_material", "原料资料");
            demoTables.Add("t_stbr_dish_material", "品项配料");
            demoTables.Add("t_stbr_material_half", "半成品配料");
            demoTables.Add("t_sys_dept", "仓库资料");
            demoTables.Add("t_st_provider_type", "供应商类别");
            demoTables.Add("t_st_provider", "供应商资料");

            demoTables.Add("t_stbr_provider_type", "供应商类别");
            demoTables.Add("t_stbr_provider", "供应商资料");

            return demoTables;
        }

        /// <summary>
        /// Starts from the demo list and appends business tables, so the demo tables come first in
        /// the grid.
        /// </summary>
        private Dictionary<string, string> GetAllTableDict()
        {
            Dictionary<string, string> allTables = GetDemoTableDict();
            allTables.Add("t_pm_sheet_detail", "采购明细");
            allTables.Add("t_pm_sheet_master", "采购订单");
            // This key ends in a space; export and import read NameE with Trim, so the space is
            // gone before the name is used.
            allTables.Add("t_wm_sheet_detail ", "批发明细");
            allTables.Add("t_wm_sheet_master", "批发订单");
            allTables.Add("t_rm_saleflow", "销售流水");
            allTables.Add("t_rm_payflow", "付款流水");
            allTables.Add("t_im_flow", "库存");
            return allTables;
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            //目录检查
            if (txtFilePath.Text == "" || !System.IO.Directory.Exists(txtFilePath.Text))
            {
                MessageBox.Show("数据存放路径不存在!");
                return;
            }

            chkAll_CheckedChanged(null, null);
            // The maximum is the row count minus one so that the last loop index i lands exactly
            // on Maximum.
            progressBar.Maximum = dgvTables.Rows.Count - 1;
            for (int i = 0; i < dgvTables.Rows.Count; i++)
            {
                progressBar.Value = i;
                // The check is on the cell's formatted text, so the string "true" written by
                // chkAll_CheckedChanged matches regardless of case.
                if (dgvTables.Rows[i].Cells["Selected"].EditedFormattedValue.ToString().Trim().ToLower().Equals("true"))
                {
                    string tableName = dgvTables.Rows[i].Cells["NameE"].EditedFormattedValue.ToString().Trim();
                    // The extension is appended below by file type, giving for example
                    // folder\t_sys_dept.txt.
                    string fileName = txtFilePath.Text + "\\" + tableName;
                    DataTable dt = importDal.GetTableAllByName(tableName);
                    // A table that importDal returns as null is skipped without a message.
                    if (dt != null)
                    {
                        try
                        {
                            if (cmbFileType.SelectedIndex == 0)
                                importBll.SetTxtData(dt, fileName + ".txt");

                            else
                                importBll.SetXlsData(dt, fileName + ".xls");

                        }
                        catch (System.Exception ex)
                        {
                            // The first failing table stops the export; files already written for
                            // earlier rows stay in the folder.
                            MessageBox.Show("导出失败!\n" + ex.Message + "\n #发生在导出表:" + tableName);
                            progressBar.Value = 0;
                            return;
                        }

                    }
                }
            }
            MessageBox.Show("导出成功!");
            progressBar.Value = 0;
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            // Forcing chkDel on makes the password check below always run and makes CheckImport
            // pass true to InsertData.
            chkDel.Checked = true;
            //目录检查
            if (txtFilePath.Text == "" || !System.IO.Directory.Exists(txtFilePath.Text))
            {
                MessageBox.Show("数据存放路径不存在!");
                return;
            }

            //导入检查
            if (chkDel.Checked)
            {
                if (string.IsNullOrWhiteSpace(txtPwd.Text))
                {
                    MessageBox.Show("为了确保数据安全，请输入特殊密码!");
                    return;
                }

                // The accepted password is the current local date as eight digits, year then month
                // then day, compared against the trimmed input.
                string curDate = DateTime.Now.ToString("yyyyMMdd");
                if (!curDate.Equals(txtPwd.Text.Trim()))
                {
                    MessageBox.Show("特殊密码输入有误，请重新输入");
                    return;
                }
            }

            // Answering No cancels the import before any file is read.
            if (MessageBox.Show("导入演示数据将删除原始表中的数据，是否继续？", "注意", MessageBoxButtons.YesNo) == DialogResult.No)
                return;

            CheckImport();
        }

        /// <summary>
        /// 检查文件是否齐全
        /// </summary>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public bool CheckAllFileExists(ref string errMsg)
        {
            // Builds a format template with {0} for the table name, so folder D:\data and table
            // t_sys_dept give D:\data\t_sys_dept.txt.
            string tableName;
            string path = txtFilePath.Text;
            if (cmbFileType.SelectedIndex == 0)
            {
                path += "\\{0}.txt";
            }
            else
            {
                path += "\\{0}.xls";
            }

            for (int i = 0; i < dgvTables.Rows.Count; i++) 
            {
                // Only the exact text "false" skips a row; any other text counts as selected.
                if (dgvTables.Rows[i].Cells["Selected"].EditedFormattedValue.ToString().Trim().ToLower().Equals("false"))
                {
                    continue;
                }

                tableName = dgvTables.Rows[i].Cells["NameE"].EditedFormattedValue.ToString().Trim();
                string fullPath = string.Format(path, tableName);
                if (!File.Exists(fullPath))
                {
                    // Unticking the row here makes the import loop skip this table. It stays
                    // unticked until the next import or export sets every row again.
                    dgvTables.Rows[i].Cells[2].Value = "false";
                    // errMsg gets one line per missing file, using the display name.
                    errMsg = errMsg + dgvTables.Rows[i].Cells["Name"].EditedFormattedValue.ToString().Trim() + " 无导入文件!\n"; 
                }
            }
            // Returns true only when errMsg is still empty, so callers must pass in an empty
            // string.
            return string.IsNullOrEmpty(errMsg);
        }

        /// <summary>
        /// 导入数据
        /// 按选择框导入到数据表
        /// </summary>
        public void CheckImport()
        {
            // Re-ticking every row first brings back rows unticked by an earlier missing-file
            // check.
            string errMsg = string.Empty;
            chkAll_CheckedChanged(null, null);
            if (!CheckAllFileExists(ref errMsg))
            {

                // If the user chooses to continue, the rows unticked by the check are skipped in
                // the loop below.
                if (MessageBox.Show(errMsg, "提示是否继续？", MessageBoxButtons.YesNo) != DialogResult.Yes)
                    return;
            }


            string path = txtFilePath.Text;
            progressBar.Maximum = dgvTables.Rows.Count - 1;
            for (int i = 0; i < dgvTables.Rows.Count; i++)
            {
                progressBar.Value = i;
                if (dgvTables.Rows[i].Cells["Selected"].EditedFormattedValue.ToString().Trim().ToLower().Equals("false"))
                {
                    continue;
                }
                string tableName = dgvTables.Rows[i].Cells["NameE"].EditedFormattedValue.ToString().Trim();
                // The import reads folder\table.txt; rows whose file is absent are passed over by
                // the File.Exists test.
                string fileName = path + "\\" + tableName + ".txt";
                DataTable dt = new DataTable();
                if (File.Exists(fileName))
                {
                    // The table returned for this name is emptied with Clear and then passed to
                    // importBll.GetTextData along with the file.
                    DataTable dtTest = importDal.GetTableByName(tableName);
                    dtTest.Clear();
                    dt = importBll.GetTextData(dtTest, fileName);
                    try
                    {
                        int n = importBll.InsertData(dt, tableName, chkDel.Checked);
                    }
                    catch (System.Exception ex)
                    {
                        // The first failing table stops the import; tables processed before it are
                        // already written.
                        MessageBox.Show(ex.Message + "\n#发生在导入表:" + tableName);
                        progressBar.Value = 0;
                        return;
                    }
                }

            }

            MessageBox.Show(this.dgvTables, "导入成功");
            progressBar.Value = 0;
        }

        private void btnBackDB_Click(object sender, EventArgs e)
        {
            // A blank path stops here and moves focus to the browse button.
            if (txtBackPath.Text.Trim() == "" || txtBackPath.Text.Trim() == null)
            {
                MessageBox.Show("备份路径不能为空，请选择备份的路径！", "");
                btnBackPath.Focus();
                return;
            }

            // Manual mode backs up at once and returns; only auto mode goes on to save a schedule.
            if (radBakSelf.Checked)
            {
                Backup();
                return;
            }

            if (txtBackPath.Text.Trim() != "" && txtBackPath.Text.Trim() != null)//开启自动备份
            {
                string txtPath = txtBackPath.Text.Trim();
                // The time is sent as six digits HHmmss, so the default 18:00 is sent as "180000".
                if (importBll.Automaticbackup(txtPath, SICommFunc.appinfo.DbName, dtpAutoBack.Value.ToString("HHmmss").Trim()) == true)
                {
                    MessageBox.Show("自动备份设置保存成功！", "");
                }
                else
                {
                    MessageBox.Show("自动备份设置保存失败！", "");
                }
            }
        }

        private void Backup()
        {
            // The boolean returned by importBll.DataBaseBackUp alone selects the message.
            if (importBll.DataBaseBackUp(txtBackPath.Text.Trim(), SICommFunc.appinfo.DbName) == true)
            {
                MessageBox.Show("备份数据库成功！", "");
            }
            else
            {
                MessageBox.Show("备份失败,请与服务器管理员联系！", "");
            }
        }

        private void radBak_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons share this handler; the time picker is usable only in auto mode.
            dtpAutoBack.Enabled = radBakAuto.Checked;
        }

        /// <summary>
        /// Lets the backup folder be picked only when this machine is the configured database
        /// server, since the path is a server path.
        /// </summary>
        private void btnBackPath_Click(object sender, EventArgs e)
        {
            //获取本机IP
            IPAddress[] ips;
            // "." stands for the local machine, so its own host name is resolved instead.
            if (SICommFunc.appinfo.ServiceName == ".")
            {
                ips = Dns.GetHostAddresses(Dns.GetHostName()); //会返回所有地址，包括IPv4和IPv6
            }
            else
            {
                ips = Dns.GetHostAddresses(SICommFunc.appinfo.ServiceName);
            }
            string IPandress = "";
            string sIPs = "";

            for (int i = -1; ++i < ips.Length; )
            {
                sIPs = ips[i].ToString();
                if (sIPs.Length <= 0 || sIPs.Length > 15) continue;

                IPandress = sIPs;
                break;
            }
            // A second pass picks the local machine's first address by the same rule, for
            // comparison with the server's.
            ips = Dns.GetHostAddresses(Dns.GetHostName());
            string IPandress2 = "";
            string sIPs2 = "";

            for (int i = -1; ++i < ips.Length; )
            {
                sIPs2 = ips[i].ToString();
                if (sIPs2.Length <= 0 || sIPs2.Length > 15) continue;
                IPandress2 = sIPs2;
                break;
            }

            // For a remote server name, picking is allowed only when the name matches the local
            // host name ignoring case or the server's chosen address, and both chosen addresses
            // are equal; otherwise it refuses.
            if (SICommFunc.appinfo.ServiceName != "." && SICommFunc.appinfo.ServiceName != "127.0.0.1")
            {
                if (((SICommFunc.appinfo.ServiceName.Trim().ToUpper() != Dns.GetHostName().ToUpper())
                       && (SICommFunc.appinfo.ServiceName.Trim() != IPandress))
                    || IPandress != IPandress2)
                {
                    MessageBox.Show("数据库备份路径只能在服务器上更改！", "");
                    return;
                }
            }

            // The timestamp is taken before the dialog opens, so the file name reflects when the
            // button was pressed.
            DateTime t = System.DateTime.Now;

            //指定文件路径
            fbdPath.RootFolder = Environment.SpecialFolder.Desktop;
            //默认路径
            fbdPath.SelectedPath = @"C:";
            if (fbdPath.ShowDialog() == DialogResult.OK)
            {
                // The file name is the chosen folder, \isscyms3, the timestamp as yyyyMMddHHmm,
                // then .dat.
                txtBackPath.Text = fbdPath.SelectedPath + @"\isscyms3" + t.ToString("yyyyMMddHHmm") + ".dat";
                txtBackPath.Focus();
            }
        }

        private void FrmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing this form ends the whole application.
            Application.Exit();
        }
    }
}
