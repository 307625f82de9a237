/*
 * Holds lock query results as plain string properties. Only LockNo and SeriesNum apply a default
 * when they are unset.
 */
using System;

namespace EVMETOR.Food.ThirdAPI.Middleware
{
    /// <summary>
    /// 锁查询，锁信息实体
    /// </summary>
    public class LicenseInfoModel
    {
        private string _lockNo = null;
        public string LockNo
        {
            // Null, empty or whitespace-only values read back as eight zeros, so callers never see
            // a blank lock number, while the raw value is still stored as it was set.
            get { return string.IsNullOrWhiteSpace(_lockNo) ? "00000000" : _lockNo; }
            set { _lockNo = value; }
        }

        private string _seriesNum = null;
        public string SeriesNum
        {
            // Same eight-zero default as LockNo.
            get { return string.IsNullOrWhiteSpace(_seriesNum) ? "00000000" : _seriesNum; }
            set { _seriesNum = value; }
        }

        public string Version { get; set; }

        public string UserCount { get; set; }

        public string UserName { get; set; }

        public string Area { get; set; }

        public string RegisteredDate { get; set; }

        public string PurchaseDate { get; set; }

        public string Agent { get; set; }

        public string ShopCount { get; set; }

        public string StateCode { get; set; }

        public string LockState { get; set; }
    }
}
