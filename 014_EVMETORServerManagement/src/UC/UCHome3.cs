/*
 * Runs a step-by-step health check of database, soft-lock, license, IIS and shop services on a
 * BackgroundWorker, then offers repair for whatever is not in the "正常" state. DoWork asks
 * ServiceUtility and ManageConfig for each service's state and wraps each result in an
 * ItemViewModel. CreateUCItem turns each model into a UCCheckItem in _ListUC and appends it to the
 * live list ucDetail1. ProgressChanged updates the bar and the problem count, and
 * RunWorkerCompleted moves abnormal items into ucDetail2. It also sets btnAction's text, which
 * decides whether the next click rechecks or repairs. StartCheck is the entry point, because it
 * clears the shared lists before the worker starts appending to them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EVMETOR.ServerManagement.Models;
using EVMETOR.ServerManagement.Properties;
using System.Threading;

namespace EVMETOR.ServerManagement.UC
{
    public partial class UCHome3 : UserControl
    {
        /// <summary>
        /// The designer only creates _backgroundWorker; its handlers and progress reporting are
        /// wired here. Without WorkerReportsProgress, every ReportProgress call in DoWork would
        /// throw InvalidOperationException.
        /// </summary>
        public UCHome3()
        {
            InitializeComponent();
            this.MouseWheel += UCHome3_MouseWheel;
            _backgroundWorker.WorkerReportsProgress = true;
            _backgroundWorker.DoWork += _backgroundWorker_DoWork;
            _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
            _backgroundWorker.ProgressChanged += _backgroundWorker_ProgressChanged;
        }
        /// <summary>
        /// 给panDetail添加鼠标事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void UCHome3_MouseWheel(object sender, MouseEventArgs e)
        {
            // The event coordinates are relative to this control. They are converted to screen
            // coordinates so they can be compared with the child detail view's screen rectangle.
            Point evPoint = new Point(e.X, e.Y);

            evPoint = PointToScreen(evPoint);
            // Only the detail view currently hosted in panDetail is scrolled. Reset puts ucDetail1
            // there during a check, and completion swaps in ucDetail2.
            if (panDetail.Controls.Contains(ucDetail1))
            {
                Rectangle container = ucDetail1.RectangleToScreen(ucDetail1.DisplayRectangle);
                if (container.Contains(evPoint))
                {
                    // Delta is positive when the wheel rolls away from the user. For example, with
                    // VerticalScroll.Value 300 and Delta 120, the target becomes (0, 180), so the
                    // view scrolls up.
                    ucDetail1.AutoScrollPosition = new Point(0, ucDetail1.VerticalScroll.Value - e.Delta);
                    return;
                }
            }
            else if (panDetail.Controls.Contains(ucDetail2))
            {
                Rectangle container = ucDetail2.RectangleToScreen(ucDetail2.DisplayRectangle);
                if (container.Contains(evPoint))
                {
                    ucDetail2.AutoScrollPosition = new Point(0, ucDetail2.VerticalScroll.Value - e.Delta);
                    return;
                }
            }
        }
        /// <summary>
        /// 进度变化事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // BackgroundWorker raises this handler through the synchronization context captured
            // when the run started, so the controls are updated directly.
            pBar.Maximum = 100;
            pBar.Value = e.ProgressPercentage;
            // UserState is the status text passed as the second argument of each ReportProgress
            // call in DoWork.
            lbCurrentCheck.Text = e.UserState.ToString();
            lbPer.Text = e.ProgressPercentage.ToString();
            List<UCCheckItem> ls;
            // Locked because CreateUCItem may be adding to _ListUC on the worker thread at the
            // same moment, and it takes the same lock.
            lock (_ListUC)
            {
                // A problem is any item whose status is not the literal "正常". StartRepir writes
                // that same literal on success, so repaired items drop out of this count.
                ls = _ListUC.OfType<UCCheckItem>().ToList().FindAll(x =>
                {
                    return x._CurrentView.Status != "正常";
                });
            }

            // Four messages: no problems or some problems, each either finished (100) or still
            // running. For example, at 45% with 2 abnormal items it shows "已发现2项问题，请稍后......".
            if (ls.Count == 0)
            {
                if (e.ProgressPercentage == 100)
                {
                    lbFinish.Text = string.Format("暂未发现问题!");
                }
                else
                {
                    lbFinish.Text = string.Format("暂未发现问题，请稍后......");
                }
            }
            else
            {
                if (e.ProgressPercentage == 100)
                {
                    lbFinish.Text = string.Format("已发现{0}项问题，请立即修复!", ls.Count);
                }
                else
                {
                    lbFinish.Text = string.Format("已发现{0}项问题，请稍后......", ls.Count);
                }
            }
        }
        /// <summary>
        /// 检测完成事件（无论由于什么原因，该事件始终都会发生）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // If DoWork threw, the button switches to "重新检测", whose "检测" substring makes the next
            // click start a fresh check.
            if (e.Error != null)
            {
                lbCurrentCheck.Text = "检测失败";
                btnAction.MyText = "重新检测";
                MessageBox.Show(e.Error.Message);
                return;
            }
            //清空显示问题 
            ucDetail2.Clear();
            //显示具体问题（问题列表中显示问题的具体描述）
            var ls = _ListUC.OfType<UCCheckItem>().ToList().FindAll(x =>
               {
                   return x._CurrentView.Status != "正常";
               });
            // Rebuilt from _ListUC after the worker has finished, so it matches the final problem
            // count from ProgressChanged.
            if (ls != null && ls.Count > 0)
            {
                ls.ForEach(x =>
                        {
                            //如果有问题，显示问题类表
                            ucDetail2.Add(x);
                        });
            }
            //界面层需要显示的信息
            if (ls.Count > 0)
            {
                // For example, 6 items with 2 abnormal gives "总共检查6项，以下2项有问题，请立即修复". The "修复" in
                // the button text is what sends btnAction_Click down the repair path.
                ucDetail2.SetTitle(string.Format("总共检查{0}项，以下{1}项有问题，请立即修复", _ListUC.Count, ls.Count));

                //按钮显示为修复
                btnAction.MyText = "一键修复";
            }
            else
            {
                ucDetail2.SetTitle(string.Format("总共检查{0}项，暂未发现问题！", _ListUC.Count));
                //按钮显示为重试
                btnAction.MyText = "重新检测";
            }
            // Replaces the live check list ucDetail1 with the problem list ucDetail2, which also
            // retargets the mouse-wheel handler.
            panDetail.Controls.Clear();
            panDetail.Controls.Add(ucDetail2);
            lbCurrentCheck.Text = "检测完成";
        }

        //消息提示
        private string _msg = string.Empty;

        /// <summary>
        /// Holds one UCCheckItem per distinct Title, filled on the worker thread and read on the UI
        /// thread.
        /// </summary>
        public List<UCCheckItem> _ListUC = new List<UCCheckItem>();
        /// <summary>
        /// Receives the SQL, soft-lock, license and IIS models. Shop models from InitItemViewList
        /// are shown in the list but not added here.
        /// </summary>
        public List<ItemViewModel> _ListItemView = new List<ItemViewModel>();

        public UCCheckDetail1 ucDetail1 = new UCCheckDetail1();
        public UCCheckDetail2 ucDetail2 = new UCCheckDetail2();
        public BtnBackClick btnBackDelegate;
        /// <summary>
        /// Set to true on the first run and not reset by this control.
        /// </summary>
        public bool IsInit = false;//是否初始化 

        //检查
        void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            IsInit = true;
            // Progress steps are fixed at 1, 10, 25, 35, 45, 60, 80 and 100, and the sleeps pace
            // the display. Values must stay within 0–100, because ProgressChanged assigns them to
            // a bar whose Maximum is 100.
            _backgroundWorker.ReportProgress(1, "正在进行初始化......");
            Thread.Sleep(1000);
            _backgroundWorker.ReportProgress(10, "正在检查数据库服务......");

            //查询数据库服务
            ServiceUtility.CheckSqlServer(ref _msg);
            // Up to two SQL instances are listed. One is skipped when CheckSqlServer left its name
            // in ManageConfig empty.
            if (!string.IsNullOrEmpty(ManageConfig.SqlName1))
            {
                var item1 = new ItemViewModel()
                {
                    Status = ManageConfig.SqlServerStatus1,
                    SericeName = ManageConfig.SqlName1,
                    ShopName = "",
                    Type = ServiceType.SqlService,
                    Title = "数据库服务:" + ManageConfig.SqlName1,
                };
                _ListItemView.Add(item1);
                CreateUCItem(item1);
            }

            if (!string.IsNullOrEmpty(ManageConfig.SqlName2))
            {
                var item2 = new ItemViewModel()
                {
                    Status = ManageConfig.SqlServerStatus2,
                    SericeName = ManageConfig.SqlName2,
                    ShopName = "",
                    Type = ServiceType.SqlService,
                    Title = "数据库服务:" + ManageConfig.SqlName2,
                };
                _ListItemView.Add(item2);
                CreateUCItem(item2);
            }

            Thread.Sleep(1000);

            _backgroundWorker.ReportProgress(25, "正在检查软锁服务......");
            //软锁
            var item3 = ServiceUtility.CheckSoftLock(ref _msg);
            _ListItemView.Add(item3);
            CreateUCItem(item3);

            Thread.Sleep(1000);
            _backgroundWorker.ReportProgress(35, "正在检查许可服务......");
            //许可服务
            var item4 = ServiceUtility.CheckXKService(ref _msg);
            _ListItemView.Add(item4);
            CreateUCItem(item4);

            Thread.Sleep(1000);
            _backgroundWorker.ReportProgress(45, "正在检查IIS服务......");
            //IIS服务
            var item5 = ServiceUtility.CheckIISService(ref _msg);
            _ListItemView.Add(item5);
            CreateUCItem(item5);

            Thread.Sleep(1000);

            _backgroundWorker.ReportProgress(60, "正在查询商户信息......");
            //商户
            ServiceUtility.InitShopList();

            Thread.Sleep(1000);

            _backgroundWorker.ReportProgress(80, "正在检查商户服务......");
            // Shop checks run only when InitShopList filled _ListShopView.
            if (ServiceUtility._ListShopView.Count > 0)
            {
                var shopList = ServiceUtility.InitItemViewList();
                if (shopList.Count > 0)
                {
                    foreach (var item in shopList)
                    {
                        CreateUCItem(item);
                        // Pauses after each shop item so the entries appear one by one.
                        Thread.Sleep(1000);
                    }
                }
            }

            Thread.Sleep(1000);
            // After 100 is reported, DoWork returns and RunWorkerCompleted builds the summary.
            _backgroundWorker.ReportProgress(100, "检测完成，正在汇总信息......");
        }

        /// <summary>
        /// 开始检查
        /// </summary>
        public void StartCheck()
        {
            // Calling RunWorkerAsync while the worker is busy would throw, so a request during a
            // running check is ignored.
            if (!_backgroundWorker.IsBusy)
            {
                // Reset must run before the worker starts, so the lists are empty when DoWork
                // begins appending.
                Reset();
                lbPer.Image = Resources._12_47;
                _backgroundWorker.RunWorkerAsync();
            }
        }
        /// <summary>
        /// Runs on the UI thread while the worker is idle. It empties the models and items and puts
        /// ucDetail1 back as the visible live list.
        /// </summary>
        private void Reset()
        {
            _ListUC.Clear();
            ucDetail1.Clear();
            _ListItemView.Clear();

            pBar.Value = 0;
            ucDetail1.Dock = DockStyle.Fill;
            ucDetail1.Margin = new Padding(0, 20, 0, 20);

            panDetail.Controls.Clear();
            panDetail.Controls.Add(ucDetail1);
        }

        /// <summary>
        /// 检测状态提示添加列表
        /// </summary>
        /// <param name="item"></param>
        private void CreateUCItem(ItemViewModel item)
        {
            // Matching Title against ViewName stops duplicates: an existing item gets the new
            // model and refreshes instead of being added twice.
            UCCheckItem uc = _ListUC.Find(x => x.ViewName == item.Title);
            if (uc != null)
            {
                uc._CurrentView = item;
                uc.RefrshModel();
            }
            else
            {
                uc = new UCCheckItem(item);
                // Routes each item's own repair button to StartRepir.
                uc.btnRepairDelegate += StartRepir;  //给每一项添加修复事件
                //展示列表
                lock (_ListUC)
                {
                    _ListUC.Add(uc);
                }
            }

            // CreateUCItem runs on the worker thread, so the add is queued onto the UI thread with
            // BeginInvoke. DoWork continues without waiting for it.
            this.BeginInvoke(new MethodInvoker(() =>
            {
                ucDetail1.Add(uc);
            }));
        }

        /// <summary>
        /// 修复
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool StartRepir(object obj)
        {
            // The as-cast yields null for anything that is not an ItemViewModel, and that case
            // reports failure.
            var _CurrentView = obj as ItemViewModel;
            if (_CurrentView == null)
            {
                MessageBox.Show("修复失败，找不到相应的项目!");
                return false;
            }
            bool bo = false;
            // This local shadows the _msg field and collects the repair message for this single
            // call.
            string _msg = string.Empty;
            // Chooses the repair by service type. Both shop types look up the shop in
            // _ListShopView by ShopName and call ShopRepair. Any other type leaves bo false.
            switch (_CurrentView.Type)
            {
                case ServiceType.XKService://许可服务修复
                    bo = ServiceUtility.StartXKService(ref _msg);
                    break;
                case ServiceType.IISService://Web服务修复
                    bo = ServiceUtility.StartIIS(ref _msg);
                    break;
                case ServiceType.SoftService://软锁服务修复
                    bo = ServiceUtility.StartSoftLock(ref _msg);
                    break;
                case ServiceType.ShopIISService://商户Web服务修复
                    var beginModel = ServiceUtility._ListShopView.Find(x => x.ShopName == _CurrentView.ShopName);
                    bo = ServiceUtility.ShopRepair(beginModel, ref _msg);
                    break;
                case ServiceType.ShopBranchService://商户SoftNet服务修复
                    var beginModel1 = ServiceUtility._ListShopView.Find(x => x.ShopName == _CurrentView.ShopName);
                    bo = ServiceUtility.ShopRepair(beginModel1, ref _msg);
                    break;
                case ServiceType.SqlService://Sql服务修复
                    bo = ServiceUtility.StartSqlServer(ref _msg);
                    break;
                default:
                    break;
            }

            // On failure the error text becomes the status, so the item is still counted as a
            // problem. The method returns true only when the status is "正常".
            if (bo)
            {
                _CurrentView.Status = "正常";
            }
            else
            {
                MessageBox.Show(_msg);
                _CurrentView.Status = _msg;
            }
            return _CurrentView.Status == "正常";
        }

        /// <summary>
        /// 重新检测
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRetry_Click(object sender, EventArgs e)
        {
            if (_backgroundWorker.IsBusy)
            {
                MessageBox.Show("当前正在体检中，请稍后再试");
                return;
            }
            //开始检测.
            StartCheck();
        }

        private void btnAction_Click(object sender, EventArgs e)
        {
            if (_backgroundWorker.IsBusy)
            {
                MessageBox.Show("当前正在检测中，请稍后在进行操作！");
                return;
            }

            // The button text picks the mode: "重新检测" contains "检测" and starts a check, while
            // "一键修复" contains "修复" and repairs.
            if (btnAction.MyText.Contains("检测"))
            {
                StartCheck();
            }
            else if (btnAction.MyText.Contains("修复"))
            {
                var ls = _ListUC.OfType<UCCheckItem>().ToList().FindAll(x =>
                {
                    return x._CurrentView.Status != "正常";
                });
                if (ls.Count == 0)
                {
                    MessageBox.Show("尚未找到需要修复的项！");
                    return;
                }
                // Abnormal items are repaired one after another on the UI thread. Each failure
                // shows its own message box from StartRepir, and successes refresh their item.
                foreach (var item in ls)
                {
                    var model = item._CurrentView;
                    var bo = StartRepir(model);
                    if (bo)
                    {
                        model.Status = "正常";
                        item.RefrshModel();
                    }
                }
                MessageBox.Show("修复完成，请检查是否正常！");
                // After the repair pass the button becomes a recheck, whatever the individual
                // outcomes were.
                btnAction.MyText = "重新检测";
            }
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            // Hands navigation to whoever set btnBackDelegate, passing an empty string.
            if (btnBackDelegate != null)
                btnBackDelegate("");
            else
                MessageBox.Show("返回出错");
        }

        private void btnBack_MouseEnter(object sender, EventArgs e)
        {
            // The back label is a Label, not a button, so the hand cursor is set by hand to show
            // it can be clicked.
            Cursor = Cursors.Hand;
        }

        private void btnBack_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
        }
    }
}
