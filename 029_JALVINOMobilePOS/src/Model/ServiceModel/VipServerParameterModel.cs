/*
 * Holds one named setting as three strings, VchParameter, VchValue and VchExplain, plus an IsNew
 * marker kept outside the stored-field region.
 */
using System;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    /// <summary>
    /// VipServerParameter
    /// </summary>
    [Serializable]
    public partial class VipServerParameterModel
    {
        #region Model
        private string _vchparameter;
        private string _vchvalue;
        private string _vchexplain;
        public virtual string VchParameter
        {
            set { _vchparameter = value; }
            get { return _vchparameter; }
        }
        /// <summary>
        /// VchValue is text whatever the setting means, so a numeric or yes/no value has to be
        /// parsed by the reader. Null has to be handled as well.
        /// </summary>
        public virtual string VchValue
        {
            set { _vchvalue = value; }
            get { return _vchvalue; }
        }
        public virtual string VchExplain
        {
            set { _vchexplain = value; }
            get { return _vchexplain; }
        }
        #endregion

        //辅助字段

        /// <summary>
        /// 是否为新设置参数
        /// <para>0=不</para>
        /// <para>1=是</para>
        /// </summary>
        public virtual string IsNew { get; set; }
    }
}
