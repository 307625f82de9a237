/*
 * Serializable reply holding a retcode and msg string, the same pair DepositResult begins with.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class GeneralSqlRetItem
    {
        [DataMember]
        public string retcode { get; set; }

        [DataMember]
        public string msg { get; set; }
    }
}
