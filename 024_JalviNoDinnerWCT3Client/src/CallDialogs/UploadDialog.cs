/*
 * Lists the store's dishes in a read-only grid, loaded through the client service container when
 * the dialog first loads. A failure is logged and written into the status label instead of closing
 * the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using JALVINO.BCP;
using JalviNo.Dinner.KB.ClientService;
using JalviNo.Dinner.SocketMiddleware.Interface;

namespace JalviNo.Dinner.WCT3.Client.CallDialogs
{
    /// <summary>
    /// 菜品上传：列出门店数据库中要上传的菜品（云端经 api/Dish/DishList 取走）
    /// </summary>
    public class UploadDialog : Form
    {
        public UploadDialog()
        {
            Text = "菜品上传";
            ClientSize = new Size(640, 400);
            var lblState = new Label { Dock = DockStyle.Top, Height = 45, TextAlign = ContentAlignment.MiddleLeft };
            var grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
            Controls.Add(grid);
            // The Fill grid is added before the Top label so the label is docked first and the
            // grid takes the rest. Reversing the Add order would put the grid underneath the
            // label.
            Controls.Add(lblState);
            // The load runs synchronously on the UI thread, so the window stays unresponsive until
            // the service call returns.
            Load += (s, e) =>
            {
                try
                {
                    var items = ClientServiceContainer.Instance.GetService<IUploadDataService>().GetItemInfo_ALl();
                    grid.DataSource = items;
                    lblState.Text = "门店菜品 " + items.Count + " 项";
                }
                catch (Exception ex)
                {
                    ClientLogger.Error("读取门店菜品", ex);
                    lblState.Text = "读取门店菜品失败：" + ex.Message;
                }
            };
        }
    }
}
