/*
 * Data contract with fourteen DataMember properties. int_id and int_person are ints and the other
 * twelve are strings, so codes, flags and state all travel as text.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class cybr_bt_table
    {
        [DataMember]
        public string ch_tableno { get; set; }
        [DataMember]
        public string ch_temp { get; set; }
        [DataMember]
        public int int_id { get; set; }
        [DataMember]
        public string vch_tablename { get; set; }
        [DataMember]
        public string ch_typeno { get; set; }
        [DataMember]
        public string ch_areano { get; set; }
        [DataMember]
        public int int_person { get; set; }
        [DataMember]
        public string ch_kind { get; set; }
        [DataMember]
        public string ch_wayno { get; set; }
        [DataMember]
        public string state { get; set; }
        /// <summary>
        /// time_len is a string rather than a number or TimeSpan, so any arithmetic on it needs
        /// parsing by the reader.
        /// </summary>
        [DataMember]
        public string time_len { get; set; }
        /// <summary>
        /// main_table is a plain string value, not a reference to another cybr_bt_table object, so
        /// this contract holds no object link between tables.
        /// </summary>
        [DataMember]
        public string main_table { get; set; }
        [DataMember]
        public string bookflag { get; set; }
        [DataMember]
        public string bookinfo { get; set; }
    }

}
