/*
 * Describes a report request as data contracts. ReportQuery names the report, sets paging through
 * PageSize and PageIndex, and carries a list of ReportParm entries that stays null until assigned.
 * Each ReportParm has a name, an int DataType and three value slots for string, int and decimal.
 * Nothing in this class ties DataType to a slot, so sender and reader must agree on which one
 * holds the value.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [DataContract]
    [System.Serializable]
    public class ReportParm
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int DataType { get; set; }


        [DataMember]
        public string StrData { get; set; }

        [DataMember]
        public int IntData { get; set; }

        [DataMember]
        public decimal DecData { get; set; }
    }

    [DataContract]
    [System.Serializable]
    public class ReportQuery
    {
        /// <summary>
        /// 报表Excel文件名
        /// </summary>
        [DataMember]
        public string ReportName { get; set; }

        /// <summary>
        /// 分页的每页行数
        /// </summary>
        [DataMember]
        public int PageSize { get; set; }

        /// <summary>
        /// 记录当前的页号
        /// </summary>
        [DataMember]
        public int PageIndex{get;set; }

        [DataMember]
        public List<ReportParm> ReportParms { get; set; }
    }
}
