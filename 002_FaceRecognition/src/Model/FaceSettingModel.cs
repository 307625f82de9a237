/*
 * Data holders for visitor statistics, display layout, member records and service settings.
 * FaceHoursData splits a day into twelve two-hour counters. FaceTotalData combines those counters
 * with age, gender, flow and purchase data under one total. ServiceSettingData repeats the
 * TimeSpace rule of accepting 1 to 86400 and falling back to 30 otherwise. The remaining classes
 * hold values with no logic of their own, and defaults set in field initializers, such as
 * IsDownLoadPic being true, apply to each newly created instance.
 */
using FaceRecognition.Model.ReadSense;
using FaceRecognition.Model.Reconova;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

namespace FaceRecognition.Model
{
    /// <summary>
    /// 时段数据
    /// </summary>
    public class FaceHoursData
    {
        /// <summary>
        /// Property names follow each bucket's starting hour, so zero holds 00 to 02 and twenty_two
        /// holds 22 to 24. Each counter is a non-nullable long that starts at 0, so an hour slot
        /// with no visitors looks the same as a slot that was never filled in.
        /// </summary>
        private long _zero;
        /// <summary>
        /// 00到02时
        /// </summary>
        public long zero
        {
            get
            {
                return _zero;
            }
            set
            {
                _zero = value;
            }
        }
        private long _two;
        /// <summary>
        /// 02到04时
        /// </summary>
        public long two
        {
            get
            {
                return _two;
            }
            set
            {
                _two = value;
            }
        }
        private long _four;
        /// <summary>
        /// 04到06时
        /// </summary>
        public long four
        {
            get
            {
                return _four;
            }
            set
            {
                _four = value;
            }
        }
        private long _six;
        /// <summary>
        /// 06到08时
        /// </summary>
        public long six
        {
            get
            {
                return _six;
            }
            set
            {
                _six = value;
            }
        }
        private long _eight;
        /// <summary>
        /// 08到10时
        /// </summary>
        public long eight
        {
            get
            {
                return _eight;
            }
            set
            {
                _eight = value;
            }
        }
        private long _ten;
        /// <summary>
        /// 10到12时
        /// </summary>
        public long ten
        {
            get
            {
                return _ten;
            }
            set
            {
                _ten = value;
            }
        }
        private long _twelve;
        /// <summary>
        /// 12到14时
        /// </summary>
        public long twelve
        {
            get
            {
                return _twelve;
            }
            set
            {
                _twelve = value;
            }
        }
        private long _fourteen;
        /// <summary>
        /// 14到16时
        /// </summary>
        public long fourteen
        {
            get
            {
                return _fourteen;
            }
            set
            {
                _fourteen = value;
            }
        }
        private long _sixteen;
        /// <summary>
        /// 16到18时
        /// </summary>
        public long sixteen
        {
            get
            {
                return _sixteen;
            }
            set
            {
                _sixteen = value;
            }
        }
        private long _eighteen;
        /// <summary>
        /// 18到20时
        /// </summary>
        public long eighteen
        {
            get
            {
                return _eighteen;
            }
            set
            {
                _eighteen = value;
            }
        }
        private long _twenty;
        /// <summary>
        /// 20到22时
        /// </summary>
        public long twenty
        {
            get
            {
                return _twenty;
            }
            set
            {
                _twenty = value;
            }
        }
        private long _twenty_two;
        /// <summary>
        /// 22到24时
        /// </summary>
        public long twenty_two
        {
            get
            {
                return _twenty_two;
            }
            set
            {
                _twenty_two = value;
            }
        }
    }
    /// <summary>
    /// 性别分布
    /// </summary>
    public class FaceSexData
    {
        /// <summary>
        /// 女性
        /// </summary>
        public long? female
        {
            // These counts are nullable, unlike the long fields of FaceSexDataPB: null means the
            // count was not supplied, which differs from a reported 0.
            get;
            set;
        }
        /// <summary>
        /// 男性
        /// </summary>
        public long? male
        {
            get;
            set;
        }
        /// <summary>
        /// 未知
        /// </summary>
        public long? unknown
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Same shape as FaceTotalData_Ex, except that ages are grouped in FaceAgeData ranges instead
    /// of single ages; PeopleTotal defaults to 0, and every other property is null until assigned.
    /// </summary>
    public class FaceTotalData
    {
        private long _pTotal = 0;
        /// <summary>
        /// 总客流量
        /// </summary>
        public long PeopleTotal
        {
            get
            {
                return _pTotal;
            }
            set
            {
                _pTotal = value;
            }
        }
        /// <summary>
        /// 访问时段
        /// </summary>
        public FaceHoursData FaceHoursData
        {
            get;
            set;
        }
        /// <summary>
        /// 年龄分布
        /// </summary>
        public List<FaceAgeData> FaceAgeDataList { get; set; }
        /// <summary>
        /// 性别分布
        /// </summary>
        public FaceSexData FaceSexData { get; set; }
        /// <summary>
        /// 客流量
        /// </summary>
        public CustomerFlow CustomerFlow { get; set; }
        /// <summary>
        /// VIP 购买信息
        /// </summary>
        public BuyData BuyData { get; set; }
    }

    /// <summary>
    /// 父控件位置信息
    /// </summary>
    public class ParentCtrlInfo
    {
        /// <summary>
        /// Point.Empty is (0,0) and Size.Empty is 0 by 0, so an unset ParentCtrlInfo describes a
        /// zero-size area at the origin.
        /// </summary>
        private Point _locatoion = Point.Empty;
        /// <summary>
        /// 位置
        /// </summary>
        public Point Locatoion
        {
            get
            {
                return _locatoion;
            }
            set
            {
                _locatoion = value;
            }
        }
        private Size _size = Size.Empty;
        /// <summary>
        /// 大小
        /// </summary>
        public Size Size
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
            }
        }
    }

    /// <summary>
    /// 会员及设置数据
    /// </summary>
    internal class VipAndSetData
    {
        /// <summary>
        /// 会员数据
        /// </summary>
        internal VipData VipData { get; set; }
        /// <summary>
        /// 设置数据
        /// </summary>
        internal FaceSettingData FaceSettingData { get; set; }
        /// <summary>
        /// Starts true, so picture download stays on unless a caller turns it off.
        /// </summary>
        private bool isDownLoadPic = true;
        /// <summary>
        /// 是否下载图片
        /// </summary>
        internal bool IsDownLoadPic
        {
            get
            {
                return isDownLoadPic;
            }
            set
            {
                isDownLoadPic = value;
            }
        }
        /// <summary>
        /// Unlike isDownLoadPic it has no initializer, so a new instance reports false.
        /// </summary>
        private bool isGetOne;
        internal bool IsGetOne
        {
            get
            {
                return isGetOne;
            }
            set
            {
                isGetOne = value;
            }
        }
    }

    /// <summary>
    /// 服务设置数据
    /// </summary>
    public class ServiceSettingData
    {
        /// <summary>
        /// 模式
        /// </summary>
        public ModelType ModelType { get; set; }
        /// <summary>
        /// Three address strings kept without validation; FaceSettingDataPB documents its Url and
        /// Url2 as download and upload addresses, and Url3 has no counterpart there.
        /// </summary>
        public string Url { get; set; }
        public string Url2 { get; set; }
        public string Url3 { get; set; }
        /// <summary>
        /// 登陆账号
        /// </summary>
        public string Acc { get; set; }
        /// <summary>
        /// 登陆密码
        /// </summary>
        public string Pwd { get; set; }
        /// <summary>
        /// 设备ID
        /// </summary>
        public string DeviceId { get; set; }
        /// <summary>
        /// 设备类型
        /// </summary>
        public DeviceType DeviceType { get; set; }
        /// <summary>
        /// Same default of 30 as FaceSettingDataPB.TimeSpace, used until a valid value is set.
        /// </summary>
        private int timeSpace = 30;
        public int TimeSpace
        {
            get
            {
                return timeSpace;
            }
            set
            {
                // Values outside 1 to 86400 reset to 30 rather than being clamped: -5 and 86401
                // both store 30, while 45 is kept.
                if (value >= 1 && value <= 86400)
                {
                    timeSpace = value;
                }
                else
                {
                    timeSpace = 30;
                }
            }
        }
        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }
        /// <summary>
        /// Typed as object, so callers must cast it back to whatever they stored; no type is
        /// enforced here.
        /// </summary>
        public object OtherData { get; set; }
        /// <summary>
        /// 店铺ID
        /// </summary>
        public string ShopId { get; set; }
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    public class SettingData
    {
        /// <summary>
        /// 门店设置
        /// </summary>
        public Dictionary<string, string> BranchSettingData { get; set; }
        /// <summary>
        /// 系统设置
        /// </summary>
        public Dictionary<string, string> SystemSettingData { get; set; }
    }

    /// <summary>
    /// 设置数据键
    /// </summary>
    public class SettingDataKey
    {
        /// <summary>
        /// 门店设置键
        /// </summary>
        public List<string> BranchSettingDataKey { get; set; }
        /// <summary>
        /// 系统设置键
        /// </summary>
        public List<string> SystemSettingDataKey { get; set; }
    }

    /// <summary>
    /// 会员数据
    /// </summary>
    public class VipData
    {
        /// <summary>
        /// 会员名称
        /// </summary>
        public string VipName { get; set; }
        /// <summary>
        /// 图片Url
        /// </summary>
        public string PicUrl { get; set; }
        /// <summary>
        /// 手机号
        /// </summary>
        public string phone { get; set; }
        /// <summary>
        /// 区号
        /// </summary>
        public string areacode { get; set; }
        /// <summary>
        /// Kept as a plain string with no lookup or validation in this class.
        /// </summary>
        public string personTypeId { get; set; }
    }

    /// <summary>
    /// 会员储值数据
    /// </summary>
    public class SAVData
    {
        /// <summary>
        /// 证件号
        /// </summary>
        public string CardId { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 手机号
        /// </summary>
        public string Mobile { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public string Amt { get; set; }
        /// <summary>
        /// A DataTable for extra data beside the fixed string fields; it is null until assigned.
        /// </summary>
        public DataTable OtherData { get; set; }
    }
}
