/*
 * Declares callback delegate types that each take a single object, plus an enum with six service
 * kinds.
 */
using EVMETOR.Middleware;
using System.Windows.Forms;

namespace EVMETOR.ServerManagement
{
    public delegate void BtnBackClick(object obj);
    public delegate void BtnCheckClick(object obj);
    /// <summary>
    /// Unlike the other delegates, this one returns a bool to its caller.
    /// </summary>
    public delegate bool BtnRepairClick(object obj);
    public delegate void FormClick(object obj);
    public delegate void MessageAction(object obj);
    public enum ServiceType
    {
        XKService,
        IISService,
        SoftService,
        ShopIISService,
        ShopBranchService,
        SqlService
    }
}
