/*
 * Holds a serializable record pairing a Bustype code and name with the moment it starts to apply.
 */
using System;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    [Serializable]
    public class BusTypeModel
    {
        public virtual string Bustype { get; set; }

        public virtual string Name { get; set; }

        /// <summary>
        /// 生效时间
        /// </summary>
        public virtual DateTime Begin { get; set; }
    }
}
