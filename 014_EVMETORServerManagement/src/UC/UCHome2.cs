/*
 * Runs a staged health check of local services on a BackgroundWorker and shows the results as
 * UCCheckItem controls in flowDetail. DoWork calls ServiceUtility checks one stage at a time,
 * reports a fixed percentage with a status text for each stage, and passes each resulting
 * ItemViewModel to CreateUCItem, which marshals control changes to the UI thread with BeginInvoke.
 * When a run completes without cancellation, only the items whose Status is not "正常" stay on
 * screen, and btnAction switches from cancel mode to repair mode. btnAction_Click picks its
 * behaviour from the button text, and repairs go through StartRepir.
 */
using EVMETOR.ServerManagement.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace EVMETOR.ServerManagement.UC
{
    public partial class UCHome2 : UserControl
    {

        #region 属性字段

        /// <summary>
        /// Set to true when DoWork starts; nothing in this control sets it back to false.
        /// </summary>
        public bool IsInit = false;

        /// <summary>
        /// Holds one UCCheckItem per distinct Title, because CreateUCItem reuses an entry whose
        /// ViewName matches. Both completion and repair filter this list by Status.
        /// </summary>
        public List<UCCheckItem> _ListUC = new List<UCCheckItem>();

        public List<ItemViewModel> _ListItemView = new List<ItemViewModel>();

        /// <summary>
        /// Shared ref buffer handed to the check calls; this control never reads what they write
        /// into it.
        /// </summary>
        private string _msg = string.Empty;

        #endregion

        #region 构造函数

        public UCHome2()
        {
            InitializeComponent();

            // ReportProgress throws InvalidOperationException unless this flag is true.
            // Cancellation support is switched on later, in btnAction_Click.
            this._backgroundWorker.WorkerReportsProgress = true;
            this._backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this._backgroundWorker_DoWork);
            this._backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this._backgroundWorker_RunWorkerCompleted);
            this._backgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this._backgroundWorker_ProgressChanged);
        }

        /// <summary>
        /// Runs on the UI thread. It ignores late reports after a cancel, so the "本次检测已取消" text is
        /// not overwritten. UserState is always the string passed by DoWork.
        /// </summary>
        private void _backgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            if (this._backgroundWorker.CancellationPending) return;
            this.pBar.Maximum = 100;
            this.pBar.Value = e.ProgressPercentage;
            this.lbCurrentCheck.Text = e.UserState.ToString();
        }

        /// <summary>
        /// A cancelled run returns at once and keeps whatever items were already added. Otherwise
        /// flowDetail is rebuilt with the failed items only; for example, after five checks with
        /// one failure, one item remains. The "一键修复" text is what makes btnAction_Click take the
        /// repair branch.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled) return;
            this.flowDetail.Controls.Clear();
            List<UCCheckItem> failItemList = this._ListUC.OfType<UCCheckItem>().ToList().FindAll(x => x._CurrentView.Status != "正常");
            if(failItemList.Count != 0)
            {
                foreach(UCCheckItem uc in failItemList)
                {
                    this.flowDetail.Controls.Add(uc);
                }
                this.flowDetail.Refresh();
            }
            this.loading.Visible = false;
            this.btnAction.MyText = "一键修复";
            this.btnAction.BackColor = Color.FromArgb(245, 177, 52);
            btnAction.BaseColor = Color.FromArgb(245, 177, 52);
            btnAction.BeginColor = Color.FromArgb(245, 177, 52);
            this.btnRetry.Visible = true;
            this.lbCurrentCheck.Text = "检测完成";
        }

        #endregion

        #region 方法

        /// <summary>
        /// Runs on the worker thread. The stages report 1, 10, 25, 35, 45, 60, 80 and 100 percent.
        /// Before each stage it checks CancellationPending and sets e.Cancel, so RunWorkerCompleted
        /// sees Cancelled and skips its summary.
        /// </summary>
        private void _backgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            this.IsInit = true;
            _backgroundWorker.ReportProgress(1, "正在进行初始化......");
            Thread.Sleep(1000);

            if (_backgroundWorker.CancellationPending) { e.Cancel = true; return; }
            _backgroundWorker.ReportProgress(10, "正在检查数据库服务......");
            //检查数据库服务
            ServiceUtility.CheckSqlServer(ref _msg);
            // At most two SQL instances are listed; each one is added only when its ManageConfig
            // name, read after CheckSqlServer, is not empty.
            if (!string.IsNullOrEmpty(ManageConfig.SqlName1))
            {
                ItemViewModel item = new ItemViewModel()
                {
                    Status = ManageConfig.SqlServerStatus1,
                    SericeName = ManageConfig.SqlName1,
                    ShopName = "",
                    Type = ServiceType.SqlService,
                    Title = "数据库服务:" + ManageConfig.SqlName1
                };
                _ListItemView.Add(item);
                CreateUCItem(item);
            }
            if (!string.IsNullOrEmpty(ManageConfig.SqlName2))
            {
                ItemViewModel item = new ItemViewModel()
                {
                    Status = ManageConfig.SqlServerStatus2,
                    SericeName = ManageConfig.SqlName2,
                    ShopName = "",
                    Type = ServiceType.SqlService,
                    Title = "数据库服务:" + ManageConfig.SqlName2
                };
                _ListItemView.Add(item);
                CreateUCItem(item);
            }
            Thread.Sleep(1000);

            if (_backgroundWorker.CancellationPending) { e.Cancel = true; return; }
            _backgroundWorker.ReportProgress(25, "正在检查软锁服务......");
            //检查软锁
            ItemViewModel item3 = ServiceUtility.CheckSoftLock(ref _msg);
            _ListItemView.Add(item3);
            CreateUCItem(item3);
            Thread.Sleep(1000);

            if (_backgroundWorker.CancellationPending) { e.Cancel = true; return; }
            _backgroundWorker.ReportProgress(35, "正在检查许可服务......");
            //检查许可服务
            ItemViewModel item4 = ServiceUtility.CheckXKService(ref _msg);
            _ListItemView.Add(item4);
            this.CreateUCItem(item4);
            Thread.Sleep(1000);

            if (_backgroundWorker.CancellationPending) { e.Cancel = true; return; }
            _backgroundWorker.ReportProgress(45, "正在检查IIS服务......");
            //检查IIS
            ItemViewModel item5 = ServiceUtility.CheckIISService(ref _msg);
            _ListItemView.Add(item5);
            this.CreateUCItem(item5);
            Thread.Sleep(1000);

            if (_backgroundWorker.CancellationPending) { e.Cancel = true; return; }
            _backgroundWorker.ReportProgress(60, "正在查询商户信息......");
            // The shop stage below reads ServiceUtility._ListShopView, and StartRepir later looks
            // up shops in it by ShopName.
            ServiceUtility.InitShopList();
            Thread.Sleep(1000);

            if (_backgroundWorker.CancellationPending) { e.Cancel = true; return; }
            _backgroundWorker.ReportProgress(80, "正在检查商户服务......");
            //检查商户
            if (ServiceUtility._ListShopView.Count > 0)
            {
                // Shop items are wrapped into controls but are not added to _ListItemView.
                // Cancellation is checked before each shop.
                List<ItemViewModel> item6List = ServiceUtility.InitItemViewList();
                if (item6List.Count > 0)
                {
                    foreach (ItemViewModel item in item6List)
                    {
                        if (_backgroundWorker.CancellationPending) { e.Cancel = true; return; }
                        this.CreateUCItem(item);
                        Thread.Sleep(1000);
                    }
                }
            }
            // The final 100 percent report comes after this five-second pause, so a cancel during
            // the pause is still honoured.
            Thread.Sleep(5000);

            if (_backgroundWorker.CancellationPending) { e.Cancel = true; return; }
            _backgroundWorker.ReportProgress(100, "检测完成，正在汇总信息......");
        }

        /// <summary>
        /// Call this to start a run. RunWorkerAsync throws if the worker is busy, so callers check
        /// IsBusy first, as btnRetry_Click does.
        /// </summary>
        public void StartCheck()
        {
            this.Reset();
            this.loading.Visible = true;
            this._backgroundWorker.RunWorkerAsync();

        }

        /// <summary>
        /// Restores the "取消" text so that the next btnAction click during the run is treated as a
        /// cancel.
        /// </summary>
        private void Reset()
        {
            this._ListUC.Clear();
            this._ListItemView.Clear();
            this.pBar.Value = 0;
            this.btnAction.MyText = "取消";
            this.flowDetail.Controls.Clear();
        }

        /// <summary>
        /// Called from the worker thread. _ListUC is changed directly, but flowDetail is only
        /// touched inside BeginInvoke, which queues the work and does not wait, so DoWork carries
        /// on right away.
        /// </summary>
        private void CreateUCItem(ItemViewModel item)
        {
            UCCheckItem uc = this._ListUC.Find(x => x.ViewName == item.Title);
            if(uc != null)
            {
                uc._CurrentView = item;
                uc.RefrshModel();     //如果记录已存在,则刷新视图
            }
            else
            {
                uc = new UCCheckItem(item);
                // Wires the item's own repair button to StartRepir, the same path the one-click
                // repair uses.
                uc.btnRepairDelegate += new BtnRepairClick(this.StartRepir);
                this._ListUC.Add(uc);
            }
            // If a control with this title is already shown, only a repaint is queued, so the same
            // control is never added twice.
            UCCheckItem add = this.flowDetail.Controls.OfType<UCCheckItem>().ToList().Find(x => x.ViewName == item.Title);
            if (add == null)
            {
                flowDetail.BeginInvoke(new MethodInvoker(() =>
                {
                    this.flowDetail.Controls.Add(uc);
                }));
                return;
            }
            flowDetail.BeginInvoke(new MethodInvoker(() =>
            {
                this.flowDetail.Refresh();
            }));
        }

        /// <summary>
        /// Returns true only when the item's Status ends up as "正常". An argument that is not an
        /// ItemViewModel shows a message and returns false. A Type with no case leaves result false
        /// and goes through the failure branch.
        /// </summary>
        public bool StartRepir(object obj)
        {
            ItemViewModel viewModel = obj as ItemViewModel;
            if(viewModel == null)
            {
                MessageBox.Show("修复失败，找不到相应的项目!");
                return false;
            }
            bool result = false;    //完成修复工作,返回是否修复成功
            string msg = string.Empty;  //返回给操作者一些说明性文字
            switch (viewModel.Type)
            {
                case ServiceType.XKService:
                    result = ServiceUtility.StartXKService(ref msg);
                    break;
                case ServiceType.IISService:
                    result = ServiceUtility.StartIIS(ref msg);
                    break;
                case ServiceType.SoftService:
                    result = ServiceUtility.StartSoftLock(ref msg);
                    break;
                case ServiceType.ShopIISService:
                    // Both shop types are matched by ShopName and repaired through ShopRepair.
                    ShopViewModel shopIISModel = ServiceUtility._ListShopView.Find(x => x.ShopName == viewModel.ShopName);
                    result = ServiceUtility.ShopRepair(shopIISModel, ref msg);
                    break;
                case ServiceType.ShopBranchService:
                    ShopViewModel shopBranchModel = ServiceUtility._ListShopView.Find(x => x.ShopName == viewModel.ShopName);
                    result = ServiceUtility.ShopRepair(shopBranchModel, ref msg);
                    break;
                case ServiceType.SqlService:
                    result = ServiceUtility.StartSqlServer(ref msg);
                    break;
            }
            if (result)
            {
                viewModel.Status = "正常";
            }
            else
            {
                MessageBox.Show(msg);
                // The failure text replaces the Status, so the item stays different from "正常" and
                // is picked again by the next one-click repair.
                viewModel.Status = msg;
            }
            return viewModel.Status == "正常";
        }

        #endregion

        #region 事件

        /// <summary>
        /// Blocks a restart while a run is still in progress; RunWorkerAsync would throw.
        /// </summary>
        private void btnRetry_Click(object sender, EventArgs e)
        {
            if (this._backgroundWorker.IsBusy)
            {
                MessageBox.Show("当前正在体检中，请稍后再试");
                return;
            }
            this.StartCheck();
        }

        /// <summary>
        /// Chooses its action from the button text: "取消" while a run is in progress, "一键修复" after
        /// completion. A cancel updates the UI at once, but the worker only stops at its next
        /// CancellationPending check, which can be several seconds later because of the sleeps.
        /// </summary>
        private void btnAction_Click(object sender, EventArgs e)
        {
            if (this.btnAction.MyText.Contains("取消"))
            {
                this.lbCurrentCheck.Text = "本次检测已取消";
                this.btnRetry.Visible = true;
                this.loading.Visible = false;
                if (this._backgroundWorker.IsBusy)
                {
                    // Enabled right before CancelAsync, which throws when
                    // WorkerSupportsCancellation is false.
                    this._backgroundWorker.WorkerSupportsCancellation = true;
                    this._backgroundWorker.CancelAsync(); //线程取消
                }
            }
            else if (this.btnAction.MyText.Contains("修复"))
            {
                // Repairs run one after another on the UI thread, and each failure shows its own
                // message box from StartRepir before the final summary.
                List<UCCheckItem> UCList = this._ListUC.OfType<UCCheckItem>().ToList().FindAll(x => x._CurrentView.Status != "正常");
                if(UCList.Count == 0)
                {
                    MessageBox.Show("尚未找到需要修复的项！");
                    return;
                }
                foreach (UCCheckItem u in UCList)
                {
                    ItemViewModel viewModel = u._CurrentView;
                    bool result = this.StartRepir(viewModel);
                    if (result)
                    {
                        viewModel.Status = "正常";
                        // Redraws the item so that its repaired status is shown.
                        u.RefrshModel();
                    }
                }
                MessageBox.Show("修复完成，请检查是否正常！");
            }
        }

        #endregion
    }
}
