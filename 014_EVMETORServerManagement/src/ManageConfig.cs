/*
 * Holds process-wide settings as static, settable strings: three service names and two SQL names
 * with two SQL status texts, shared by any code that reads or assigns them.
 */
namespace EVMETOR.ServerManagement
{
    public static class ManageConfig
    {
        public static string SoftLockService { get; set; }
        public static string XKService { get; set; }
        public static string IISService { get; set; }
        public static string SqlName1 { get; set; }
        public static string SqlName2 { get; set; }
        public static string SqlServerStatus1 { get; set; }
        public static string SqlServerStatus2 { get; set; }
    }
}
