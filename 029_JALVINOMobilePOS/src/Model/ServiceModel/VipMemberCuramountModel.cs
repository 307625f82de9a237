/*
 * Holds a current-amount snapshot for one member: member number, Amount, Hangamount and RealAmount
 * as text, Point and Mcount as nullable decimals, plus operator, date and branch. Because the
 * class is partial, other declarations can add members to the same type.
 */
using System;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
	/// <summary>
	/// VipMemberCuramount
	/// </summary>
	[Serializable]
	public partial class VipMemberCuramountModel
	{
		#region Model
		private string _memberno;
		/// <summary>
		/// Amount, Hangamount and RealAmount are strings while Point and Mcount are nullable
		/// decimals. Anything that totals the amounts has to parse them and decide how null or
		/// empty text counts.
		/// </summary>
		private string _amount;
        private string _hangamount;
		private decimal? _point;
		private string _operid;
		private DateTime? _operdate;
		private string _branchno;
        private decimal? _mcount;

        private string _realAmount;
        public virtual string Memberno
		{
			set{ _memberno=value;}
			get{return _memberno;}
		}
        public virtual string RealAmount
        {
            set { _realAmount = value; }
            get { return _realAmount; }
        }
        /// <summary>
        /// 消费金额
        /// </summary>
        public virtual string Amount
		{
			set{ _amount=value;}
			get{return _amount;}
		}
        /// <summary>
        /// 挂账
        /// </summary>
        public virtual string Hangamount
        {
            set { _hangamount = value; }
            get { return _hangamount; }
        }
        public virtual decimal? Point
		{
			set{ _point=value;}
			get{return _point;}
		}
        public virtual string OperID
		{
			set{ _operid=value;}
			get{return _operid;}
		}
        public virtual DateTime? Operdate
		{
			set{ _operdate=value;}
			get{return _operdate;}
		}
        public virtual string Branchno
		{
			set{ _branchno=value;}
			get{return _branchno;}
		}
        /// <summary>
        /// 该会员卡交易次数
        /// </summary>
        public virtual decimal? Mcount
        {
            set { _mcount = value; }
            get { return _mcount; }
        }
		#endregion

		
	}
}
