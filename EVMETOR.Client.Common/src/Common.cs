/*
 * Gathers store-side helpers around local files and the PostgreSQL database. Settings are read
 * from XML files under Data, with a default instance when a file is missing. Order tasks are
 * stored as JSON under Data/WCT3Task, the same folder whose files
 * Wct3BusinessService.PrepareTempOrder deletes per bill. CommonService numbers new bills, picks
 * the business period for a time and loads the must-order dishes, with each query opening its own
 * PGSqlHelper. The gift and red-packet handlers and the system log only write through Logger.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Media;
using System.Xml.Serialization;
using EVMETOR.Client.Common.Const;
using EVMETOR.Client.Common.SetModels;
using EVMETOR.Core;
using EVMETOR.Core.Data;
using EVMETOR.Middleware;
using EVMETOR.Middleware.Models.Pos;
using EVMETOR.Middleware.Models.Sys;
using JALVINO.MobilePOS.Model.ServiceModel;
using Newtonsoft.Json;

namespace EVMETOR.Client.Common
{
    /// <summary>
    /// 本机设置：Data 目录下与设置类同名的 xml 文件，没有文件时为默认值
    /// </summary>
    public static class GSysParams
    {
        public static object GetSysXmlParms(string name)
        {
            // The name must be a type in DeviceSetting's namespace and assembly, such as
            // BillSetting. With throwOnError set, an unknown name throws instead of returning
            // null.
            var type = typeof(DeviceSetting).Assembly.GetType(typeof(DeviceSetting).Namespace + "." + name, true);
            var file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name + ".xml");
            // No file means a fresh instance with every property at its default, for example
            // FlowNoDec 0.
            if (!File.Exists(file)) return Activator.CreateInstance(type);
            using (var stream = File.OpenRead(file))
            {
                return new XmlSerializer(type).Deserialize(stream);
            }
        }
    }

    public static class CommFunc
    {
        public static BillSetting GetBillSetting(string posNo)
        {
            // Reads Data/BillSetting.xml through GSysParams on every call; nothing is cached.
            return (BillSetting)GSysParams.GetSysXmlParms("BillSetting");
        }

        public static SysSettingModel.CashierSettingModel GetCashierSetting(string posNo)
        {
            return SysSettingModel.CashierSettingModel.GetCashierSetting(posNo);
        }

        public static OrderDishSetting GetOrderDishSetting(string posNo)
        {
            return (OrderDishSetting)GSysParams.GetSysXmlParms("OrderDishSetting");
        }
    }

    public class CommonService
    {
        /// <summary>
        /// 新单号：B + 日期(format) + 4 位流水，流水接着当天已有的最大单号
        /// </summary>
        public string GenerateNewNum(SheetType type, string format)
        {
            // The prefix carries the date, so numbering restarts each time the prefix changes.
            string prefix = "B" + DateTime.Now.ToString(format);
            using (var db = new PGSqlHelper(GlobalConfig.Current.PGSQLConnectionStrings))
            {
                // Both unsettled and settled bills are searched, so a number stays taken after its
                // bill moves from cybr_u_tmp_master to cybr_u_master.
                var max = db.ExecuteQueryAsSingle("select max(ch_billno) from (select ch_billno from cybr_u_tmp_master union select ch_billno from cybr_u_master) a where ch_billno like @p",
                    CommandType.Text, new[] { db.CreateParameter("@p", prefix + "%") }).TryStr();
                // Only the digits after the prefix are parsed. For prefix P and maximum P0041, seq
                // is 41 and the new number is P0042. When nothing longer than the prefix comes
                // back, numbering starts at P0001.
                int seq = max.Length > prefix.Length ? max.Substring(prefix.Length).TryInt() : 0;
                return prefix + (seq + 1).ToString("0000");
            }
        }

        /// <summary>
        /// 当前时间所在的营业时段（cybr_bt_bustype）：生效时间不晚于当前时刻的最后一个，早于所有时段时为前一天的最后一个
        /// </summary>
        public string DetermineBusyType(DateTime? time, IList<BusTypeModel> busTypes)
        {
            if (busTypes == null)
            {
                using (var db = new PGSqlHelper(GlobalConfig.Current.PGSQLConnectionStrings))
                {
                    // The periods are loaded only when the caller passes null; an empty list is
                    // used as given.
                    busTypes = db.ExecuteQueryAsList<BusTypeModel>("select ch_bustype as Bustype, vch_name as Name, dt_begin as Begin from cybr_bt_bustype");
                }
            }
            var now = time ?? DateTime.Now;
            // Only the time of day of Begin is compared, so its date part has no effect.
            var ordered = busTypes.OrderBy(b => b.Begin.TimeOfDay).ToList();
            // With begins at 06:00, 11:00 and 17:00, a time of 14:30 gives the 11:00 period. A
            // time of 03:00 is before every start, so it falls back to the 17:00 period of the
            // previous day.
            var busType = ordered.LastOrDefault(b => b.Begin.TimeOfDay <= now.TimeOfDay) ?? ordered.LastOrDefault();
            // An empty list yields an empty string.
            return busType == null ? "" : busType.Bustype;
        }

        /// <summary>微餐厅3 必点菜品（t_wct3_must_dish）</summary>
        public static IList<DishModel> GetWct3MustDishList(string branchNo)
        {
            using (var db = new PGSqlHelper(GlobalConfig.Current.PGSQLConnectionStrings))
            {
                return db.ExecuteQueryAsList<DishModel>("select ch_dishno as ChDishno, vch_spec as VchSpec from t_wct3_must_dish where ch_branchno = @b",
                    CommandType.Text, new[] { db.CreateParameter("@b", branchNo) });
            }
        }

        /// <summary>消费送礼：由总部营销服务处理，门店端只记日志</summary>
        public static void CostSendGiftGiving(string amount, string kind, string type, OrderMasterModel order, CheckoutMasterModel checkout)
        {
            // Only the pay number and the amount are written to the log.
            Logger.LogSystem(string.Format("消费送礼：{0} 金额 {1}", checkout.Payno, amount));
        }

        /// <summary>消费送红包：由总部营销服务处理，门店端只记日志</summary>
        public static void CostRedSend(string branchNo, string payno, string memberClassNo, string operId)
        {
            Logger.LogSystem(string.Format("消费送红包：{0} {1}", branchNo, payno));
        }

        public static void SaveSystemLog(string category, string operation, string message, string billType, string billno, string operId, string impower)
        {
            // Fields are joined with " | " in parameter order, and null ones appear as empty text.
            Logger.LogSystem(string.Join(" | ", category, operation, message, billType, billno, operId, impower));
        }
    }

    /// <summary>
    /// 微餐厅3 订单任务缓存
    /// </summary>
    public class WCT3OrderTaskModel
    {
        public OrderTempMasterModel OrderTempMaster { get; set; }
    }

    /// <summary>
    /// 订单任务缓存文件：Data/WCT3Task/{文件名}.json
    /// </summary>
    public static class EvmetorFileAccess
    {
        private static string TaskFile(string filename)
        {
            var dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "WCT3Task");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, filename + ".json");
        }

        public static void CreateWCT3OrderTask(string filename, WCT3OrderTaskModel task)
        {
            // An existing task with the same file name is overwritten.
            File.WriteAllText(TaskFile(filename), JsonConvert.SerializeObject(task));
        }

        public static object GetWCT3OrderTask(string filename)
        {
            var file = TaskFile(filename);
            // Returns null when no task file exists; otherwise the value is a WCT3OrderTaskModel,
            // so callers cast it.
            return File.Exists(file) ? JsonConvert.DeserializeObject<WCT3OrderTaskModel>(File.ReadAllText(file)) : null;
        }
    }

    public static class WavPlayer
    {
        public static void sndPlay(string file)
        {
            // SoundPlayer.Play returns at once and plays the sound on another thread.
            new SoundPlayer(file).Play();
        }
    }

    public class Computer
    {
        /// <summary>
        /// A single shared instance; ComputerName reads the machine name on each access.
        /// </summary>
        public static Computer Instance { get; } = new Computer();

        public string ComputerName { get { return Environment.MachineName; } }
    }
}
