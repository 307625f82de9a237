/*
 * One row of a comprehensive report: an item label and a num_num value, both carried as strings.
 */
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [DataContract]
    [System.Serializable]
    public class ReportComprehensiveQueryResponse
    {
        [DataMember]
        public string item { get; set; }

        [DataMember]
        public string num_num { get; set; }
    }
}
