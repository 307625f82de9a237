/*
 * Passes branch and device binding calls through to a BranchMobileDeviceRelationDAL. The DAL
 * object is held in a static field that the first constructor call creates and later instances
 * reuse. Branch listing converts the DAL's DataTable into typed branch records. The device lookup
 * and bind calls return or forward the DAL's values unchanged.
 */
namespace JALVINO.MobilePOS.BLL
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Data;
    using JALVINO.MobilePOS.DAL;
    using JALVINO.MobilePOS.Model.ServiceModel;
    using EVMETOR.Core;

    public class BranchMobileDeviceRelationBLL
    {
        private static JALVINO.MobilePOS.DAL.BranchMobileDeviceRelationDAL _dal;

        public BranchMobileDeviceRelationBLL()
        {
            if (_dal == null)
            {
                _dal = new BranchMobileDeviceRelationDAL();
            }
        }

        public IList<JALVINO.MobilePOS.Model.ServiceModel.t_hq_branch_info> GetAllBranchInfo()
        {
            DataTable dt = _dal.GetAllBranchInfo();
            // The EVMETOR.Core ToList extension turns the DAL's table into the typed list handed
            // back to callers, so no DataTable reaches them.
            return dt.ToList<JALVINO.MobilePOS.Model.ServiceModel.t_hq_branch_info>();
        }

        /// <summary>
        /// 获取设备绑定的门店编号
        /// </summary>
        /// <param name="mobiledeviceNo"></param>
        /// <returns></returns>
        public string MobileDeviceBranch(string mobiledeviceNo)
        {
            // Whatever the DAL returns for a device is passed straight back; no default is
            // substituted here.
            return _dal.MobileDeviceBranch(mobiledeviceNo);
        }

        /// <summary>
        /// 绑定门店
        /// </summary>
        /// <param name="branchno">门店编号</param>
        /// <param name="deviceno">设备编号</param>
        public void BindRelation(string branchno,string deviceno)
        {
            _dal.BindRelation(branchno,deviceno);
        }
    }
}
