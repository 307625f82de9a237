/*
 * A details ListView of merchant services. Load shows a waiting window and rebuilds
 * ServiceUtility's shop list on a background task. It then refills the view and closes the waiting
 * window on the UI thread.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EVMETOR.ServerManagement.UC
{
    /// <summary>
    /// 商户管理：列出本机的商户服务及其总部网站、服务、数据库状态
    /// </summary>
    public class UCShops : UserControl
    {
        private readonly ListView lvShops = new ListView();

        public UCShops()
        {
            lvShops.Dock = DockStyle.Fill;
            lvShops.View = View.Details;
            lvShops.FullRowSelect = true;
            lvShops.GridLines = true;
            lvShops.Font = new Font("微软雅黑", 10F);
            // Column order must match the value order in RefreshShops, because each ListViewItem
            // fills its columns by position.
            foreach (var col in new[] { "商户名称", "服务名称", "服务端口", "数据库地址", "数据库名称", "版本", "门店服务", "总部网站", "数据库" })
            {
                lvShops.Columns.Add(col, 110);
            }
            this.Controls.Add(lvShops);
        }

        public void Load()
        {
            WaitingFrm.ShowDialog(this.ParentForm);
            Task.Factory.StartNew(() =>
            {
                // Errors are logged and swallowed, so the continuation still runs and shows
                // whatever ServiceUtility._ListShopView holds at that point.
                try
                {
                    ServiceUtility.InitShopList();
                }
                catch (Exception ex)
                {
                    EVMETOR.Middleware.Logger.Info("加载商户异常：" + ex.ToString());
                }
            }).ContinueWith(t =>
            {
                // The continuation runs on a pool thread, so list updates and closing the waiting
                // window are marshalled back to the control's thread.
                this.MarshalInvoke(() =>
                {
                    RefreshShops();
                    WaitingFrm.CloseDialog(this.ParentForm);
                });
            });
        }

        private void RefreshShops()
        {
            lvShops.Items.Clear();
            foreach (var shop in ServiceUtility._ListShopView)
            {
                lvShops.Items.Add(new ListViewItem(new[] { shop.ShopName, shop.ServiceName, shop.ServicePort, shop.DbServer, shop.DbName, shop.Version, shop.ServiceStatus, shop.BSStatus, shop.SqlStatus }));
            }
        }
    }
}
