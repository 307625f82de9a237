/*
 * Uploads local dish data to the remote service as soon as the form loads, with all work done on a
 * background worker. The worker first reads every list from IBasicData, sizes the progress bar
 * from their counts, then sends each category, spec, SKU, dish, recipe category and recipe detail
 * through IKBClientServicecs. It ends by binding the recipe to the configured shop and uploading
 * estimated-out items. Every control access from the worker goes through OnUi, and each item's
 * result is logged to the list box. The completion handler shows either a failure message or a
 * success message; on success it also closes the form.
 */
using Aop.Api.Domain;
using Newtonsoft.Json;
using JalviNo.Dinner.KB.ClientMiddleWare;
using JalviNo.Dinner.KB.ClientMiddleWare.Config;
using JalviNo.Dinner.KB.ClientService;
using JalviNo.Dinner.KB.ClientService.ServiceContainer;
using ServiceContainer = JalviNo.Dinner.KB.ClientService.ServiceContainer;
using JalviNo.Dinner.KB.SocketMiddleware.Interface;
using JalviNo.Dinner.KB.SocketMiddleware.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace JalviNo.Dinner.KB.Client
{
    /// <summary>
    /// 菜品数据上传
    /// </summary>
    public partial class FrmDishUpload : Form
    {
        /// <summary>
        /// Number of upload passes. It multiplies the progress total and is decremented after each
        /// pass, and the loop stops at zero, so a start value of 1 gives exactly one pass.
        /// </summary>
        int uploadCount = 1;
        /// <summary>
        /// 上传数量
        /// </summary>
        int _uploadmumber;
        /// <summary>
        /// 认证信息
        /// </summary>
        public AppAuthToken AuthToken = ClientContext.Current.AuthToken;
        public FrmDishUpload()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Starts the upload as soon as the form is shown, so the window needs no user action
        /// beyond watching.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            backgroundWorker1.RunWorkerAsync();
        }

        /// <summary>
        /// 增加打印日志
        /// </summary>
        /// <param name="log"></param>
        private void AddListLog(string log)
        {
            // Each entry is prefixed with the current time. TopIndex is set to the item count
            // minus the number of visible rows, so the last rows stay in view: a 268-pixel box
            // with 12-pixel items shows 22 rows, and with 30 items TopIndex becomes 8.
            OnUi(() =>
            {
                listBox1.Items.Add($"{DateTime.Now.ToString("HH:mm:ss")}:{log}");
                //使滚动条滚动到结尾
                listBox1.TopIndex = listBox1.Items.Count - listBox1.Height / listBox1.ItemHeight;
            });
        }

        /// <summary>
        /// Invoke is synchronous, so the worker thread waits until the UI change is done. The
        /// action runs inline when the caller is already on the UI thread.
        /// </summary>
        private void OnUi(Action action)
        {
            if (InvokeRequired)
            {
                Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Runs on the worker thread, so controls are touched only through OnUi and AddListLog. Any
        /// exception is logged and rethrown, which lets BackgroundWorker pass it to
        /// RunWorkerCompleted as e.Error.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                OnUi(() => this.listBox1.Items.Clear());
                AddListLog("开始上传");
                // All lists are read before any upload, so the progress total can be computed up
                // front; each list is also serialized into the client log.
                IBasicData service = ServiceContainer.ClientServiceContainer.Instance.GetService<IBasicData>();
                IKBClientServicecs kbService = ServiceContainer.ClientServiceContainer.Instance.GetService<IKBClientServicecs>();
                List<KbdishDictionary> catetories = service.GetCatetory(); //菜品类别
                ClientLogger.Info("菜品数据上传1:" + JsonConvert.SerializeObject(catetories)); //日志
                List<KbdishDictionary> dishSpecS = service.GetDishSpec(); //菜品规格信息
                ClientLogger.Info("菜品数据上传2:" + JsonConvert.SerializeObject(dishSpecS)); //日志
                List<KbdishInfo> kbdishInfos = service.GetKbdishSkuInfos();   //菜品Sku
                ClientLogger.Info("菜品数据上传3:" + JsonConvert.SerializeObject(kbdishInfos)); //日志
                List<KbdishInfo> dishes = service.GetKbdishInfos();    //菜品
                ClientLogger.Info("菜品数据上传4:" + JsonConvert.SerializeObject(dishes)); //日志
                List<KbdishDictionary> caiPus = service.GetCatetoryCook();  //菜谱大类
                ClientLogger.Info("菜品数据上传5:" + JsonConvert.SerializeObject(caiPus)); //日志
                List<KbdishCookDetailInfo> kbdishCookInfos = service.GetDishCook(); //菜谱
                ClientLogger.Info("菜品数据上传6:" + JsonConvert.SerializeObject(kbdishCookInfos)); //日志
                List<KbdishEstimatedInfo> kbdishWarns = service.GetDishWarn();          //菜品估清
                ClientLogger.Info("菜品数据上传7:" + JsonConvert.SerializeObject(kbdishWarns)); //日志

                // The total counts one bar step per category, spec, SKU, dish, recipe category and
                // estimated-out item; recipe details are sent in pages with no step. For example,
                // 3+2+5+4+1+0 items with one pass gives 15.
                this._uploadmumber = (catetories.Count + dishSpecS.Count + kbdishInfos.Count + dishes.Count + caiPus.Count + kbdishWarns.Count) * uploadCount;
                OnUi(() =>
                {
                    // Value is reset to 0 before Maximum is set, so it starts from an empty bar.
                    this.progressBar1.Value = 0;
                    this.progressBar1.Maximum = this._uploadmumber;
                });
                while (uploadCount > 0)
                {
                    catetories.ForEach(i =>
                    {
                        var result = kbService.DishCtetorySync(i, ClientContext.Current.ShopId, AuthToken.app_auth_token);
                        AddListLog($"菜品字典同步（菜品大类）:{i.Name},口碑大类ID:{result.Data}");
                        OnUi(() => progressBar1.Value++);
                    });

                    dishSpecS.ForEach(i =>
                    {
                        var result = kbService.DishSpecSync(i, ClientContext.Current.ShopId, AuthToken.app_auth_token);
                        AddListLog($"菜品字典同步（菜品规格）:{i.Name},菜品规格:{result.Data}");
                        OnUi(() => progressBar1.Value++);
                    });

                    // SKUs are read again right before sending, after categories and specs have
                    // been synced.
                    kbdishInfos = service.GetKbdishSkuInfos();
                    kbdishInfos.ForEach(i =>
                    {
                        var result = kbService.DishSkuSync(i, ClientContext.Current.ShopId, AuthToken.app_auth_token);
                        AddListLog($"菜品Sku数据库同步（菜品数据）:{i.DishName},菜品数据:{result.Data}");
                        OnUi(() => progressBar1.Value++);
                    });

                    dishes.ForEach(i =>
                    {
                        var result = kbService.DishSync(i, ClientContext.Current.ShopId, AuthToken.app_auth_token);
                        AddListLog($"菜品数据库同步（菜品数据）:{i.DishName},菜品数据:{result.Data}");
                        OnUi(() => progressBar1.Value++);
                    });

                    // After a 2-second pause, SKUs are read and sent a second time. Maximum grows
                    // by that count so the extra increments still fit: with the 15 above and 5
                    // SKUs, it becomes 20.
                    Thread.Sleep(2000);

                    kbdishInfos = service.GetKbdishSkuInfos();
                    _uploadmumber += kbdishInfos.Count();
                    OnUi(() => progressBar1.Maximum = _uploadmumber);
                    kbdishInfos.ForEach(i =>
                    {
                        var result = kbService.DishSkuSync(i, ClientContext.Current.ShopId, AuthToken.app_auth_token);
                        AddListLog($"菜品Sku数据库同步（菜品数据）:{i.DishName},菜品数据:{result.Data}");
                        OnUi(() => progressBar1.Value++);
                    });

                    caiPus.ForEach(i =>
                    {
                        var result = kbService.DishCtetoryCookSync(i, ClientContext.Current.ShopId, AuthToken.app_auth_token);
                        AddListLog($"菜谱字典同步（菜谱大类）:{i.Name},菜谱大类:{result.Data}");
                        OnUi(() => progressBar1.Value++);
                    });

                    KbdishCookInfo dishCaiPu = null;
                    // dishCaiPu is filled through out with the recipe the call returns, and the
                    // add/update split is based on it.
                    var createResult = kbService.DishCookSync(ClientContext.Current.ShopId, AuthToken.app_auth_token, out dishCaiPu);
                    AddListLog($"创建菜谱:{createResult.Data}");

                    //同步菜谱菜品明细列表
                    kbdishCookInfos = service.GetDishCook();      //菜谱菜品
                    // Recipe details are sent in pages of 10.
                    var skip = 0;
                    var PageSize = 10;
                    List<KbdishCookDetailInfo> addkbdishCooks = new List<KbdishCookDetailInfo>();
                    List<KbdishCookDetailInfo> updatekbdishCooks = new List<KbdishCookDetailInfo>();
                    // A local detail goes to the update list when the remote recipe already holds
                    // a detail with the same trimmed DishId; otherwise it goes to the add list.
                    // When dishCaiPu or its detail list is null, both lists stay empty.
                    if (dishCaiPu != null && dishCaiPu.KbCookDetailList != null)
                    {
                        kbdishCookInfos.ForEach(item =>
                        {
                            if (dishCaiPu.KbCookDetailList.Where(o => o.DishId.Trim() == item.DishId.Trim()).ToList().Count() == 0)
                            {
                                addkbdishCooks.Add(item);
                            }
                            else
                            {
                                updatekbdishCooks.Add(item);
                            }
                        });
                    }
                    // When no detail was sorted into either list, all local details are sent as
                    // additions.
                    if (addkbdishCooks.Count == 0 && updatekbdishCooks.Count == 0)
                    {
                        addkbdishCooks = kbdishCookInfos;
                    }

                    // The loop runs while skip*10 is at most the count. With 20 items, skip takes
                    // the values 0, 1 and 2: pages 0–9 and 10–19 are sent, and the empty third
                    // page is skipped by the Count check. With 0 items there is one empty pass.
                    while (skip * PageSize <= addkbdishCooks.Count)
                    {
                        var list = addkbdishCooks.Skip(skip * PageSize).Take(PageSize).ToList();
                        if (list != null && list.Count > 0)
                        {
                            //菜谱明细新增
                            var result = kbService.DishCookDetailSync(list, ClientContext.Current.ShopId, AuthToken.app_auth_token, "0");
                            AddListLog($"菜谱数据库同步（菜品数据）:{result.Data}");
                        }
                        skip++;
                    }
                    // The paging state is reset for the update list, which is walked only when it
                    // holds items.
                    skip = 0;
                    PageSize = 10;
                    if (updatekbdishCooks.Count > 0)
                    {
                        while (skip * PageSize <= updatekbdishCooks.Count)
                        {
                            var list = updatekbdishCooks.Skip(skip * PageSize).Take(PageSize).ToList();
                            if (list != null && list.Count > 0)
                            {
                                //菜谱明细更新
                                var result = kbService.DishCookDetailSync(list, ClientContext.Current.ShopId, AuthToken.app_auth_token, "1");
                                AddListLog($"菜谱数据库同步（菜品数据）:{result.Data}");
                            }
                            skip++;
                        }
                    }
                    // Breaking at zero skips the 3-second wait, so the pause only happens between
                    // passes.
                    uploadCount--;
                    if (uploadCount == 0)
                    {
                        break;
                    }
                    Thread.Sleep(3000);
                }
                //菜谱绑定门店
                ShopConfig shopConfig = ConfigMgr.GetShopConfig();
                List<string> shopIds = new List<string>();
                shopIds.Add(shopConfig.ShopId);
                var bindShopResult = kbService.DishCookShopSync(shopIds, ClientContext.Current.ShopId, AuthToken.app_auth_token);
                AddListLog($"菜谱绑定门店:{bindShopResult.Data}");

                //同步菜品估清
                kbService.DishWarnUploadSync(kbdishWarns, ClientContext.Current.ShopId, AuthToken.app_auth_token);
                AddListLog($"估清:{bindShopResult.Data}");
            }
            catch (Exception ex)
            {
                // A bare throw keeps the original stack trace for the completion handler.
                ClientLogger.Error("菜品数据上传", ex);
                throw;
            }




        }

        /// <summary>
        /// On error, only the message is shown and the form stays open. On success, the bar is
        /// filled, a confirmation is shown, and the form closes.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show("上传失败：" + e.Error.Message);
                return;
            }
            // _uploadmumber equals the last Maximum set, so this fills the bar even if fewer steps
            // were counted.
            this.progressBar1.Value = _uploadmumber;
            MessageBox.Show("上传完成！请到口碑掌柜APP或店铺上查看上传的菜品数据");
            this.Close();
        }
    }
}
