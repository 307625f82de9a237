/*
 * Plain settings holder for startup: database type and connection string, WCT phone number and
 * password, and branch number, all freely settable.
 */
namespace JalviNo.Dinner.WCT3.Client
{
    public class StartConfiguration
    {
        public int DBType { get; set; }

        

        public string ConnString { get; set; }

        /// <summary>
        ///     微生活手机号
        /// </summary>
        public string WCTPhoneNo { get; set; }

        /// <summary>
        ///     微生活密码
        /// </summary>
        public string WCTPassword { get; set; }

        public string BranchNo { get; set; }
    }
}
