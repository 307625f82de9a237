/*
 * Handles mobile device registration and access control, system settings, POS registration and
 * connection limits, and bill printing options. Each call is delegated to a MobileDeviceDAL kept
 * in a static field that the first constructor call creates. Every method passes its arguments
 * through unchanged and returns the DAL's result, so checks and storage rules live in the DAL.
 * Device ids and lock numbers are strings that key the device and POS registration calls.
 */
namespace JALVINO.MobilePOS.BLL
{
    using System.Collections.Generic;
    using JALVINO.MobilePOS.DAL;
    using JALVINO.MobilePOS.Models;

    public class MobileDeviceBLL
    {
        /// <summary>
        /// Shared by all instances, so every MobileDeviceBLL talks to the same DAL object.
        /// </summary>
        private static MobileDeviceDAL _dal;

        public MobileDeviceBLL()
        {
            if (_dal == null)
            {
                _dal = new MobileDeviceDAL();
            }
        }

        /// <summary>
        /// 更新设备信息
        /// </summary>
        /// <param name="info">设备信息</param>
        public void UpdateIpadInfo(t_ipad_register_info info)
        {
            _dal.UpdateIpadInfo(info);
        }
        /// <summary>
        /// 获取移动设备信息
        /// </summary>
        /// <returns>设备信息</returns>
        public IList<t_ipad_register_info> GetMobileDevices()
        {
            return _dal.GetMobileDevices();
        }

        /// <summary>
        /// 设置设备的访问控制
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="enabled"></param>
        public void SetDeviceAccessControl(string deviceId, string enabled)
        {
            // The enabled flag is a string, not a bool, and is forwarded exactly as given.
            _dal.SetDeviceAccessControl(deviceId, enabled);
        }

        /// <summary>
        /// 注册移动设备
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="deviceType"></param>
        /// <param name="deviceName"></param>
        public void AddMobileDevice(string deviceId, string deviceType, string deviceName)
        {
            // Registration takes the device id, type and name; CheckMobileDevice later answers for
            // the same id, and RemoveMobileDevice drops it.
            _dal.AddMobileDevice(deviceId, deviceType, deviceName);
        }

        /// <summary>
        /// 匹配移动设备是否已注册
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public bool CheckMobileDevice(string deviceId)
        {
            return _dal.CheckMobileDevice(deviceId);
        }

        /// <summary>
        /// 注销移动设备
        /// </summary>
        /// <param name="deviceId"></param>
        public void RemoveMobileDevice(string deviceId)
        {
            _dal.RemoveMobileDevice(deviceId);
        }

        /// <summary>
        /// 保存系统设置
        /// </summary>
        /// <param name="keyName"></param>
        /// <param name="value"></param>
        /// <param name="textDescription"></param>
        public void SaveSystemSetting(string keyName, string value, string textDescription)
        {
            _dal.SaveSystemSetting(keyName, value, textDescription);
        }

        /// <summary>
        /// 是否存在系统设置
        /// </summary>
        /// <param name="keyName">系统变量名字</param>
        /// <returns>true存在 false不存在</returns>
        public bool CheckSystemSettingExists(string keyName)
        {
            return _dal.CheckSystemSettingExists(keyName);
        }

        /// <summary>
        /// 获取系统设置,不存在返回默认值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="keyName"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public T GetSystemSetting<T>(string keyName, T defaultValue)
        {
            // The type of defaultValue fixes T, so the setting comes back typed as the caller
            // expects.
            return _dal.GetSystemSetting(keyName, defaultValue);
        }

        public T GetSystemSettingCybr<T>(string keyName, T defaultValue)
        {
            // Same signature as GetSystemSetting but routed to a separate DAL method.
            return _dal.GetSystemSettingCybr(keyName, defaultValue);
        }


        /// <summary>
        /// 保存系统连接数
        /// </summary>
        /// <param name="connectionCount">连接数</param>
        public void SaveSystemConnectionCount(int connectionCount, string registCode, string lockNo)
        {
            // The connection count is saved together with its registration code and lock number.
            // DeletePosRegist, GetMobilePosRegistCode, CheckMobileConnectionCount and
            // IsCheckRegistMobilePost take that same lock number.
            _dal.SaveSystemConnectionCount(connectionCount, registCode, lockNo);
        }

        /// <summary>
        /// 清除POS机注册信息
        /// </summary>
        public void DeletePosRegist(string lockNo)
        {
            _dal.DeletePosRegist(lockNo);
        }

        /// <summary>
        /// 获取POS机注册信息  
        /// </summary>
        public string GetMobilePosRegistCode(string lockNo)
        {
            return _dal.GetMobilePosRegistCode(lockNo);
        }

        /// <summary>
        /// 检查POS机是否达到连接数
        /// </summary>
        public bool CheckMobileConnectionCount(string lockNo)
        {
            return _dal.CheckMobileConnectionCount(lockNo);
        }

        /// <summary>
        /// 获取是否启用POS机注册选项
        /// </summary>
        public bool IsCheckRegistMobilePost(string lockNo)
        {
            return _dal.IsCheckRegistMobilePost(lockNo);
        }

        /// <summary>
        /// 设置是否打印下单的账单
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetConfirmOrderPrintTotalBill(int value)
        {
            // The option is written from an int and the bool result is the DAL's.
            // GetConfirmOrderPrintTotalBill reads the option back as a bool.
            return _dal.SetConfirmOrderPrintTotalBill(value);
        }

        /// <summary>
        /// 获取是否打印下单的账单
        /// </summary>
        public bool GetConfirmOrderPrintTotalBill()
        {
            return _dal.GetConfirmOrderPrintTotalBill();
        }
        public bool GetSysParmsValue(string parmsName)
        {
            // Looks up a system parameter by name and returns the DAL's bool for it.
            return _dal.GetSysParmsValue(parmsName);
        }

        public void ClearAllFormat()
        {
            // Takes no arguments and returns nothing; all of the clearing is done by the DAL.
            _dal.ClearAllFormat();
        }
    }
}
