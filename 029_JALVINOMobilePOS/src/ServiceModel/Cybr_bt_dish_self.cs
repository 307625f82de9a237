using System;
using System.Runtime.Serialization;
namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 钉子户菜式
    /// </summary>
    [DataContract]
    [Serializable()]
    public class Cybr_bt_dish_self
    {
        #region Properties

        /// <summary>
        /// 钉子户商品标识号
        /// </summary>
        [DataMember]
        public string ch_menuno { get; set; }

        /// <summary>
        /// 钉子户菜式编码
        /// </summary>
        [DataMember]
        public string ch_dishno { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        [DataMember]
        public string vch_spec { get; set; }

        #endregion//End of Properties
    }
}
