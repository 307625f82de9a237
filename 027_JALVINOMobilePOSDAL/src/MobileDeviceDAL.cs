/*
 * Stores and checks mobile POS device registrations and related settings in the database. Devices
 * live in t_ipad_register_info and can be linked to branches through
 * t_branch_mobiledevices_relation. Adding a device checks the in-memory
 * MobilePosConfig.Current.RegistedDevices list, and removing one deletes its rows, drops it from
 * that list and notifies ServerApi. Key/value settings are read and written in t_sys_system and
 * read from cybr_sys_parameter. The licence data for a lockNo is two t_sys_system rows: a Base64
 * connection limit keyed by lockNo and a registration code keyed by lockNo plus "code".
 * CheckMobileConnectionCount compares that limit against the number of registered devices.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.Models;
using JALVINO.Tool.DB;
using EVMETOR.Core;

namespace JALVINO.MobilePOS.DAL
{
    /// <summary>
    /// 移动设备数据访问      
    /// </summary>
    public class MobileDeviceDAL
    {
        /// <summary>
        /// One helper per instance carries every query below, and multi-statement changes go
        /// through its ExcuteByTransaction as raw SQL text.
        /// </summary>
        private SqlHelper _helper;

        public MobileDeviceDAL()
        {
            // The field has no initializer, so the helper is always created here.
            if (this._helper == null)
            {
                this._helper = new SqlHelper(MobilePosConfig.Current.ConnectionString);
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles single quotes so a value can sit inside a quoted SQL literal; for example,
            // O'Neil becomes O''Neil. It is used where statements are built as text for
            // ExcuteByTransaction, and a null input stays null, which string.Format renders as
            // nothing.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 修改云点餐配置信息
        /// </summary>
        /// <param name="info"></param>
        public void UpdateIpadInfo(t_ipad_register_info info)
        {
            // Only iPadUid is required; a null Remark is stored as an empty string, and both
            // values are trimmed before the update.
            if (string.IsNullOrWhiteSpace(info.iPadUid))
            {
                throw new ArgumentException("非法参数:iPadUid");
            }
            string sql = "update t_ipad_register_info set Remark=@Remark where iPadUid=@iPadUid";
            this._helper.Excute(sql, new SqlParameter[] { new SqlParameter("@Remark", (info.Remark ?? string.Empty).Trim()), new SqlParameter("@iPadUid", info.iPadUid.Trim()) });
        }

        /// <summary>
        /// 获取所有移动设备
        /// </summary>
        /// <returns>返回移动设备列表</returns>
        public IList<t_ipad_register_info> GetMobileDevices()
        {
            // Left joins keep devices with no branch link, reporting BranchNo and BranchName as
            // empty strings instead of NULL; a device linked to several branches yields one row
            // per link.
            DataTable table = this._helper.FillTable("SELECT a.*,ISNULL(LTrim(RTRIM(r.ch_branchno)),'') AS BranchNo,ISNULL(b.vch_company,'') AS BranchName FROM t_ipad_register_info a LEFT JOIN t_branch_mobiledevices_relation r ON a.iPadUid = r.vch_mobiledevices LEFT JOIN t_hq_branch_info b ON r.ch_branchno = b.ch_branchno");
            IList<t_ipad_register_info> models = table.ToList<t_ipad_register_info>();
            return models;
        }

        /// <summary>
        /// 设置注册设备的启用状态
        /// </summary>
        /// <param name="deviceId">设备号(iPad的唯一Id)</param>
        /// <param name="enabled">True为启动,False为禁用</param>
        public void SetDeviceAccessControl(string deviceId, string enabled)
        {
            // Any non-blank text is accepted for enabled and written trimmed into hasRight;
            // AddMobileDevice gives new devices 'N'.
            if (string.IsNullOrWhiteSpace(deviceId))
            {
                throw new ArgumentException("非法参数:deviceId");
            }
            if (string.IsNullOrWhiteSpace(enabled))
            {
                throw new ArgumentException("非法参数:enabled");
            }
            string sql = "update t_ipad_register_info set hasRight=@hasRight where iPadUid=@iPadUid ";
            this._helper.Excute(sql, new SqlParameter[] { new SqlParameter("@hasRight", enabled.Trim()), new SqlParameter("@iPadUid", deviceId.Trim()) });
        }

        /// <summary>
        /// 添加一个移动设备,已注册过的设备不再重复添加.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="deviceType"></param>
        /// <param name="deviceName"></param>
        public void AddMobileDevice(string deviceId, string deviceType, string deviceName)
        {
            //未授权分门店信息
            object result = _helper.ExcuteForSingle(string.Format("select vch_value from cybr_sys_parameter where vch_parameter = '{0}'", "UseBranchSoftKey"));
            // The soft-key parameter is checked before deviceId is validated, so while it is "1"
            // every call fails with this exception, whatever the arguments.
            if (result != null && result.ToString().Trim().Equals("1"))
            {
                throw new ApplicationException("开启了客户化功能门店软锁点数控制，无法使用直连总部移动POS，请联系系统管理员!");
            }
            //数据库部分
            if (string.IsNullOrWhiteSpace(deviceId))
            {
                throw new ArgumentException("参数:deviceId不正确");
            }
            //iPad名称可以为null
            deviceType = deviceType ?? String.Empty;
            deviceName = deviceName ?? String.Empty;
            // Duplicates are detected in the cached RegistedDevices list, not in the table. Cached
            // ids are trimmed but deviceId is not, so an id with surrounding spaces counts as new.
            // A match returns without error.
            var matchedDevice = MobilePosConfig.Current.RegistedDevices.Any(x => x.iPadUid.Trim().Equals(deviceId));
            if (matchedDevice) //对于已经注册过的iPad允许再次注册
            {
                return;
            }
            // New devices start without access (hasRight 'N') and with an empty operId; this
            // method does not add the device to RegistedDevices.
            this._helper.Excute("INSERT INTO t_ipad_register_info(iPadUid, iPadName, devType, operId, lastDate, hasRight) VALUES(@iPadUid, @iPadName, @devType, @operId, @lastDate, @hasRight)",
                new SqlParameter[]
                {
                    new SqlParameter("@iPadUid", deviceId),
                    new SqlParameter("@iPadName", deviceName),
                    new SqlParameter("@devType", deviceType),
                    new SqlParameter("@operId", string.Empty),
                    new SqlParameter("@lastDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                    new SqlParameter("@hasRight", "N")
                });
        }

        /// <summary>
        /// 判断移动设备是否已存在.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns>true 不存在 false 存在</returns>
        public bool CheckMobileDevice(string deviceId)
        {
            // The result is inverted: true means no row matches and false means the device is
            // already stored. The column is trimmed in SQL; the argument is not.
            if (string.IsNullOrWhiteSpace(deviceId))
            {
                throw new ArgumentException("参数:deviceId不正确");
            }
            var dt = this._helper.FillTable("select * from t_ipad_register_info where LTrim(RTrim(iPadUid))=@iPadUid", new SqlParameter[] { new SqlParameter("@iPadUid", deviceId) });
            if (dt.Rows.Count > 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 移除移动设备
        /// </summary>
        /// <param name="deviceId">设备Id</param>
        /// <returns>进行的删除操作,由于要访问Server API,所以也返回异常</returns>
        /// <exception cref="System.Exception">http调用ServerApi出现异常时触发.</exception>
        public void RemoveMobileDevice(string deviceId)
        {
            // Work runs in this order: the three deletes in one transaction, then the cache
            // update, then the server call. If the transaction throws, nothing else happens. If
            // ServerApi.RemoveDevice throws, the database rows and cache entry are already gone.
            if (String.IsNullOrWhiteSpace(deviceId))
            {
                throw new ArgumentException("非法参数:deviceId");
            }
            List<DataModel> models = new List<DataModel>();
            // DataModel carries only SQL text, so the id is embedded through EscapeSql rather than
            // passed as a parameter.
            models.Add(new DataModel { SqlString = string.Format("DELETE FROM t_ipad_register_info WHERE iPadUid = '{0}'", EscapeSql(deviceId)) });
            models.Add(new DataModel { SqlString = string.Format("DELETE FROM t_ipad_down_detail WHERE iPadUid = '{0}'", EscapeSql(deviceId)) });
            models.Add(new DataModel { SqlString = string.Format("DELETE FROM t_branch_mobiledevices_relation WHERE vch_mobiledevices = '{0}'", EscapeSql(deviceId)) });
            this._helper.ExcuteByTransaction(models);
            //从已注册设备列表中移除
            var device = MobilePosConfig.Current.RegistedDevices.Where(x => x.iPadUid.Trim().Equals(deviceId)).SingleOrDefault();
            if (device != null)
            {
                MobilePosConfig.Current.RegistedDevices.Remove(device);
            }
            //调用ServerAPI通知Server进行设备记录删除
            ServerApi.RemoveDevice(deviceId);
        }
        /// <summary>
        /// 写入移动Pos配置参数
        /// </summary>
        /// <param name="keyName"></param>
        /// <param name="value"></param>
        /// <param name="textDescription"></param>
        public void SaveSystemSetting(string keyName, string value, string textDescription)
        {
            // value may be empty but not null; textDescription is optional and is used only when a
            // new row is inserted.
            if (string.IsNullOrWhiteSpace(keyName))
            {
                throw new ArgumentException("参数:keyName不正确");
            }
            if (value == null)
            {
                throw new ArgumentException("参数:value不能为null");
            }
            // The existence check and the write are two separate statements. An update changes
            // only the value; an insert also uses the key as sys_var_name.
            if (CheckSystemSettingExists(keyName))
            {
                this._helper.Excute("UPDATE t_sys_system SET sys_var_value = @sys_var_value WHERE sys_var_id = @sys_var_id", new SqlParameter[] { new SqlParameter("@sys_var_value", value), new SqlParameter("@sys_var_id", keyName) });
            }
            else
            {
                this._helper.Excute("INSERT INTO t_sys_system(sys_var_id, sys_var_name, sys_var_value, sys_var_desc) VALUES(@sys_var_id, @sys_var_name, @sys_var_value, @sys_var_desc)",
                    new SqlParameter[]
                    {
                        new SqlParameter("@sys_var_id", keyName),
                        new SqlParameter("@sys_var_name", keyName),
                        new SqlParameter("@sys_var_value", value),
                        new SqlParameter("@sys_var_desc", textDescription ?? string.Empty)
                    });
            }
        }


        /// <summary>
        /// 判断指定的系统设置键是否存在.
        /// </summary>
        /// <param name="keyName">设置名</param>
        /// <returns>存在返回true,否则为false</returns>
        public bool CheckSystemSettingExists(string keyName)
        {
            if (string.IsNullOrWhiteSpace(keyName))
            {
                throw new ArgumentException("参数:keyName不正确");
            }
            object result = this._helper.ExcuteForSingle("SELECT COUNT(0) FROM t_sys_system where sys_var_id = @sys_var_id", new SqlParameter[] { new SqlParameter("@sys_var_id", keyName) });
            // A missing scalar counts as zero, so the result is true only when at least one row
            // has this key.
            if (result == null)
            {
                result = 0;
            }
            return Convert.ToInt32(result) > 0;
        }

        /// <summary>
        /// 根据Key获取指定的Value
        /// </summary>
        /// <param name="keyName">键名称</param>
        /// <param name="defaultValue">转换失败的默认值</param>
        /// <typeparam name="T">目标类型</typeparam>
        /// <returns>转换后的值;如果设置不存在,则使用默认值</returns>
        public T GetSystemSetting<T>(string keyName, T defaultValue)
        {
            // A null key is looked up as an empty string. defaultValue is returned only when no
            // row exists or the value is NULL; a stored value goes straight to TryConvert without
            // it.
            var result = this._helper.ExcuteForSingle("SELECT sys_var_value FROM t_sys_system WHERE sys_var_id = @sys_var_id", new SqlParameter[] { new SqlParameter("@sys_var_id", keyName ?? string.Empty) });
            if (result == null || DBNull.Value.Equals(result))
            {
                return defaultValue;
            }
            return result.ToString().TryConvert<T>();
        }


        /// <summary>
        /// Works the same way as GetSystemSetting, but reads vch_value by vch_parameter in
        /// cybr_sys_parameter.
        /// </summary>
        public T GetSystemSettingCybr<T>(string keyName, T defaultValue)
        {
            var result = this._helper.ExcuteForSingle("SELECT vch_value FROM cybr_sys_parameter WHERE vch_parameter = @vch_parameter", new SqlParameter[] { new SqlParameter("@vch_parameter", keyName ?? string.Empty) });
            if (result == null || DBNull.Value.Equals(result))
            {
                return defaultValue;
            }
            return result.ToString().TryConvert<T>();
        }

        /// <summary>
        /// 保存移动Pos连接数及注册码
        /// </summary>
        /// <param name="connectionCount">连接数</param>
        /// <param name="registCode">注册码</param>
        /// <param name="lockNo">唯一凭据</param>
        public void SaveSystemConnectionCount(int connectionCount, string registCode, string lockNo)
        {
            //将int转为byte然后Base64转换
            byte[] by = System.Text.Encoding.UTF8.GetBytes(connectionCount.ToString());

            // The limit is saved as Base64 of the UTF-8 text of the number: 5 becomes "5", then
            // byte 0x35, stored as "NQ==". CheckMobileConnectionCount reverses these steps.
            List<DataModel> models = new List<DataModel>();

            //删除掉之前注册的注册码
            models.Add(new DataModel { SqlString = string.Format("delete from t_sys_system where LTrim(RTrim(sys_var_id))='{0}';", EscapeSql(lockNo)) });
            // Deletes come before inserts in one transaction, so the two rows for this lockNo are
            // replaced together. The lockNo row is removed whatever its sys_var_name; the code row
            // is removed only when its name is iPad_RegPhone.
            models.Add(new DataModel { SqlString = string.Format("delete from t_sys_system where LTrim(RTrim(sys_var_id))='{0}' and sys_var_name = 'iPad_RegPhone';", EscapeSql(lockNo + "code")) });
            //保存注册的数量
            models.Add(new DataModel { SqlString = string.Format("INSERT  INTO t_sys_system(sys_var_id, sys_var_name, sys_var_value, sys_var_desc) VALUES('{0}', '{1}', '{2}', '{3}'); ", EscapeSql(lockNo), "MobilePostConnection", Convert.ToBase64String(by), "移动Pos连接数") });
            // The code row is keyed by lockNo plus "code", the same key that
            // GetMobilePosRegistCode and DeletePosRegist build; a null registCode is written as an
            // empty string.
            models.Add(new DataModel { SqlString = string.Format("INSERT  INTO t_sys_system(sys_var_id, sys_var_name, sys_var_value, sys_var_desc) VALUES('{0}', '{1}', '{2}', '{3}');", EscapeSql(lockNo + "code"), "iPad_RegPhone", EscapeSql(registCode), "移动Pos注册码") });

            _helper.ExcuteByTransaction(models);
        }
        /// <summary>
        /// 删除移动pos注册信息
        /// </summary>
        /// <param name="lockNo"></param>
        public void DeletePosRegist(string lockNo)
        {
            List<DataModel> models = new List<DataModel>();

            //删除掉之前注册的注册码
            models.Add(new DataModel { SqlString = string.Format("delete from t_sys_system where LTrim(RTrim(sys_var_id))='{0}';", EscapeSql(lockNo)) });
            // Unlike SaveSystemConnectionCount, this removes every row keyed by lockNo plus
            // "code", whatever its sys_var_name.
            models.Add(new DataModel { SqlString = string.Format("delete from t_sys_system where LTrim(RTrim(sys_var_id))='{0}';", EscapeSql(lockNo + "code")) });
            models.Add(new DataModel { SqlString = string.Format("delete from t_sys_system where LTrim(RTrim(sys_var_id))='{0}' and sys_var_name = 'iPad_RegPhone';", EscapeSql(lockNo + "code")) });

            _helper.ExcuteByTransaction(models);

        }

        /// <summary>
        /// 获得移动pos注册码
        /// </summary>
        /// <param name="lockNo"></param>
        public string GetMobilePosRegistCode(string lockNo)
        {
            string sql = "select sys_var_value From t_sys_system where LTrim(RTrim(sys_var_id))=@sys_var_id and LTrim(RTrim(sys_var_name))='iPad_RegPhone'";
            // A null lockNo makes the key just "code". No row gives an empty string, and so does a
            // NULL value through ToString.
            object result = _helper.ExcuteForSingle(sql, new SqlParameter[] { new SqlParameter("@sys_var_id", lockNo + "code") });

            if (result != null)
            {
                return result.ToString();
            }
            return "";
        }


        /// <summary>
        /// 判断移动pos注册了的数量
        /// </summary>
        /// <param name="lockNo"></param>
        public bool CheckMobileConnectionCount(string lockNo)
        {
            int connectCount = 0;
            int registCount = 0;

            //获取已经使用的连接数
            string sqlUse = string.Format("select count(1) From t_ipad_register_info");
            object countUse = _helper.ExcuteForSingle(sqlUse);
            if (countUse != null)
            {
                // The used count covers every row in t_ipad_register_info, with no filter by
                // lockNo or branch; an empty scalar counts as zero.
                connectCount = Convert.ToInt32((string.IsNullOrEmpty(countUse.ToString()) ? "0" : countUse.ToString()));
            }

            //检查用户的注册码和LockNo是否正确
            sqlUse = "select sys_var_value From t_sys_system where LTrim(RTrim(sys_var_id))=@sys_var_id and LTrim(RTrim(sys_var_name))='MobilePostConnection'";
            // The limit is read from the MobilePostConnection row that SaveSystemConnectionCount
            // wrote for this lockNo.
            object count = _helper.ExcuteForSingle(sqlUse, new SqlParameter[] { new SqlParameter("@sys_var_id", lockNo ?? string.Empty) });
            string regCount = "";
            if (count != null && !string.IsNullOrEmpty(count.ToString()))
            {
                regCount = count.ToString();
            }
            // Missing limit data is an error unless ServerApi.IsDemo() reports demo mode.
            if (regCount == "" && !ServerApi.IsDemo())
            {
                throw new ApplicationException("因移动POS注册数据缺失,请重新注册移动POS!!");
            }

            //判断用户的注册码是否正常
            byte[] strToByte = Convert.FromBase64String(regCount);
            // Decodes the stored value back to the number; for example, "NQ==" becomes "5" and
            // then 5.
            string strCount = System.Text.Encoding.UTF8.GetString(strToByte);
            registCount = Convert.ToInt32(strCount);
            // Returns true only while the device count is strictly below the limit: with a limit
            // of 5, 4 devices give true and 5 give false.
            if (connectCount < registCount)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Returns true when a MobilePostConnection row exists for lockNo; its value is not read or
        /// checked.
        /// </summary>
        public bool IsCheckRegistMobilePost(string lockNo)
        {
            bool flag = false;

            string sqlCheck = "select * From t_sys_system where LTrim(RTrim(sys_var_id))=@sys_var_id and LTrim(RTrim(sys_var_name))='MobilePostConnection'";
            DataTable db = _helper.FillTable(sqlCheck, new SqlParameter[] { new SqlParameter("@sys_var_id", lockNo ?? string.Empty) });
            if (db != null && db.Rows.Count > 0)
            {
                flag = true;
            }

            return flag;
        }
        /// <summary>
        /// 设置是否需要打印总单
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetConfirmOrderPrintTotalBill(int value)
        {
            // The setting is found by sys_var_name alone, so the update changes every row with
            // that name, and an insert uses the name as its id too. The method either returns true
            // or throws.
            string sql = string.Format("select *From t_sys_system where LTrim(RTrim(sys_var_name))='MobilePostSetPrintTotalPrint'");
            if (_helper.FillTable(sql).Rows.Count > 0)
            {
                sql = string.Format("update t_sys_system set sys_var_value='{0}' where LTrim(RTrim(sys_var_name))='MobilePostSetPrintTotalPrint'", value.ToString());
            }
            else
            {
                sql = string.Format("INSERT INTO t_sys_system(sys_var_id, sys_var_name, sys_var_value, sys_var_desc) VALUES('MobilePostSetPrintTotalPrint', 'MobilePostSetPrintTotalPrint', '{0}', '移动POS落单打印总单');", value.ToString());
            }
            _helper.Excute(sql);
            return true;
        }

        /// <summary>
        /// 查看是否需要打印总单
        /// </summary>
        /// <returns></returns>
        public bool GetConfirmOrderPrintTotalBill()
        {
            // Only a value of exactly "1" means yes; no row, NULL or any other text gives false.
            string sql = string.Format("select sys_var_value From t_sys_system where LTrim(RTrim(sys_var_name))='MobilePostSetPrintTotalPrint'");
            var db = _helper.ExcuteForSingle(sql);
            if (db == null) return false;
            if (!db.ToString().Equals("1")) return false;
            return true;
        }

        /// <summary>
        /// Returns true only when the trimmed parameter's value is "true" in any letter case. Every
        /// exception, including a null parmsName failing on Trim, is caught and reported as false.
        /// </summary>
        public bool GetSysParmsValue(string parmsName)
        {
            try
            {
                string sql = "select vch_value from cybr_sys_parameter where LTrim(RTrim(vch_parameter))=@vch_parameter";
                var db = _helper.ExcuteForSingle(sql, new SqlParameter[] { new SqlParameter("@vch_parameter", parmsName.Trim()) });
                if (db == null) return false;
                string v = db.TryStr();
                if (!string.IsNullOrWhiteSpace(v) && v.ToLower().Equals("true"))
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// 清除样式
        /// </summary>
        public void ClearAllFormat()
        {
            // Both page tables are emptied in one transaction, details before layouts.
            List<DataModel> models = new List<DataModel>();
            models.Add(new DataModel { SqlString = string.Format("DELETE FROM t_ipad_page_detail;") });
            models.Add(new DataModel { SqlString = string.Format("DELETE FROM t_ipad_page_layout;") });

            this._helper.ExcuteByTransaction(models);
        }

    }
}
