/*
 * Provides a shared lock keyed by the configured lock number. GetLock claims it by adding an entry
 * to the configured CashLock store, and ReleaseLock frees it by removing that entry.
 */
namespace JALVINO.MobilePOS.DAL
{
    using System;
    using System.Runtime.CompilerServices;
    using JALVINO.MobilePOS.Common;

    public class BaseDAL
    {
        protected bool _locked;
        protected static object _lockObj = new object();
        protected static string _systemBusyMsg = "系统繁忙，请稍候再试！";

        public BaseDAL()
        {
        }

        public bool GetLock()
        {
            // The static lock object makes the check and insert one step across all instances in
            // this process, so two callers cannot both find the slot empty and both get true.
            lock (_lockObj)
            {
                if (MobilePosConfig.Current.CashLock[MobilePosConfig.Current.LockNo] == null)
                {
                    // The stored value is _locked. The arguments give an absolute time 30 seconds
                    // ahead and a zero sliding span.
                    MobilePosConfig.Current.CashLock.Insert(MobilePosConfig.Current.LockNo, this._locked, null, DateTime.Now.AddSeconds(30.0), TimeSpan.Zero);
                    return true;
                }
                return false;
            }
        }

        public void ReleaseLock()
        {
            if (MobilePosConfig.Current.CashLock[MobilePosConfig.Current.LockNo] != null)
            {
                MobilePosConfig.Current.CashLock.Remove(MobilePosConfig.Current.LockNo);
            }
        }
    }
}
