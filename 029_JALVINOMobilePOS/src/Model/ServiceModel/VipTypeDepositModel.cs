/*
 * Holds one deposit-rule row for a member type, keyed by int_id and ch_typeno, with three decimal
 * amounts.
 */
using System;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
	/// <summary>
	/// VipTypeDeposit
	/// </summary>
	[Serializable]
	public partial class VipTypeDepositModel
	{
		#region Model
		private int _int_id;
		private string _ch_typeno;
		/// <summary>
		/// These decimals are non-nullable, so a missing value reads as 0m and cannot be told apart
		/// from an explicit zero.
		/// </summary>
		private decimal _num_begin;
		private decimal _num_deposit;
		private decimal _num_rate;
		public virtual int int_id
		{
			set{ _int_id=value;}
			get{return _int_id;}
		}
		public virtual string ch_typeno
		{
			set{ _ch_typeno=value;}
			get{return _ch_typeno;}
		}
		public virtual decimal num_begin
		{
			set{ _num_begin=value;}
			get{return _num_begin;}
		}
		public virtual decimal num_deposit
		{
			set{ _num_deposit=value;}
			get{return _num_deposit;}
		}
		public virtual decimal num_rate
		{
			set{ _num_rate=value;}
			get{return _num_rate;}
		}
		#endregion

	}

}
