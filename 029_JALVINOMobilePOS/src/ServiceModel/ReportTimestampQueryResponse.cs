/*
 * Holds a report's begin and end times as strings, so their format is whatever the sender wrote.
 */
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [DataContract]
    [System.Serializable]
    public class ReportTimestampQueryResponse
    {
        [DataMember]
        public string dt_begin { get; set; }

        [DataMember]
        public string dt_end { get; set; }
    }
}
