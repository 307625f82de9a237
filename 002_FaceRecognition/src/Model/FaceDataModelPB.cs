/*
 * Plain data holders for face statistics and face-service settings: age buckets, single capture
 * records, gender counts, totals and a face box. Most of these classes use public fields with
 * initializers, so a new instance holds empty strings and zeros rather than nulls.
 * FaceSettingDataPB adds two behaviors. TimeSpace falls back to 30 for any value outside 1 to
 * 86400. Its SignInData and RnTokenData caches are each read and written under their own lock
 * object. FaceTotalDataPB groups the hourly, age and gender pieces with a total and an error text.
 */
using FaceRecognition.Model.ReadSense;
using FaceRecognition.Model.Reconova;

namespace FaceRecognition.Model
{
    /// <summary>
    /// 人脸年龄
    /// </summary>
    public class FaceAgeDataPB
    {
        /// <summary>
        /// 年龄范围
        /// </summary>
        public string age_range = "0";
        /// <summary>
        /// 人数统计
        /// </summary>
        public long count = 0;
    }
    /// <summary>
    /// 人脸数据
    /// </summary>
    public class FaceDataPB
    {
        /// <summary>
        /// 人脸抓拍id
        /// </summary>
        public string FaceID = "";
        /// <summary>
        /// 人脸抓拍图片Url
        /// </summary>
        public string PicUrl = "";
        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrMsg = "";
        /// <summary>
        /// 人脸抓拍年龄
        /// </summary>
        public int Age = 0;
    }
    /// <summary>
    /// 本地性别统计终端接收用
    /// </summary>
    public class FaceSettingDataPB
    {
        /// <summary>
        /// 模式 云 本地
        /// </summary>
        public int ModelType { get; set; }
        /// <summary>
        /// 服务下载地址
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// 服务上传地址
        /// </summary>
        public string Url2 { get; set; }
        /// <summary>
        /// 登陆账号
        /// </summary>
        public string Acc { get; set; }
        /// <summary>
        /// 登陆密码
        /// </summary>
        public string Pwd { get; set; }
        /// <summary>
        /// 登店铺ID
        /// </summary>
        public string ShopId { get; set; }
        /// <summary>
        /// 设备ID
        /// </summary>
        public string DeviceId { get; set; }
        /// <summary>
        /// 存储Key
        /// </summary>
        public string FaceKey { get; set; }
        /// <summary>
        /// 存储Secret
        /// </summary>
        public string FaceSecret { get; set; }
        /// <summary>
        /// 设备类型
        /// </summary>
        public int DeviceType { get; set; }
        /// <summary>
        /// Backing value for TimeSpace; it starts at 30, so an instance whose property was never
        /// set still reports 30.
        /// </summary>
        private int timeSpace = 30;
        /// <summary>
        /// 图片保留天数
        /// </summary>
        public int TimeSpace
        {
            get
            {
                return timeSpace;
            }
            set
            {
                // Out-of-range input is not clamped but replaced by the default: 0 and 100000 both
                // store 30, while 1 and 86400 are kept as given.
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
        /// 会员等级ID列表,逗号隔开
        /// </summary>
        public string VipGroupId { get; set; }
        /// <summary>
        /// 点击此参数时，加对象锁，终端不传，只供Ser 服务内部使用（线程锁）
        /// </summary>
        private object _rsSignDataLock = new object();
        /// <summary>
        /// Cached sign-in data guarded by _rsSignDataLock; the lock covers only reading or
        /// replacing this reference, so changes made to the fields of the returned object are not
        /// covered by it.
        /// </summary>
        private SignInData _rsSignData;
        /// <summary>
        /// 此参数为缓存，有线程锁使用需要注意
        /// </summary>
        public SignInData RsSignData
        {
            get
            {
                // Each cache locks on its own private object, so readers and writers of this
                // reference wait only for each other, not for users of the other two caches.
                lock (_rsSignDataLock)
                {
                    return _rsSignData;
                }
            }
            set
            {
                lock (_rsSignDataLock)
                {
                    _rsSignData = value;
                }
            }
        }
        /// <summary>
        /// 点击此参数时，加对象锁，终端不传，只供Ser 服务内部使用（线程锁）
        /// </summary>
        private object _rsLigSignDataLock = new object();
        /// <summary>
        /// Second SignInData cache with a separate lock object, so it can be replaced independently
        /// of RsSignData.
        /// </summary>
        private SignInData _rsLigSignData;
        /// <summary>
        /// 此参数为缓存，有线程锁使用需要注意
        /// </summary>
        public SignInData RsLigSignData
        {
            get
            {
                lock (_rsLigSignDataLock)
                {
                    return _rsLigSignData;
                }
            }
            set
            {
                lock (_rsLigSignDataLock)
                {
                    _rsLigSignData = value;
                }
            }
        }
        /// <summary>
        /// 点击此参数时，加对象锁，终端不传，只供Ser 服务内部使用（线程锁）
        /// </summary>
        private object _rnSignDataLock = new object();
        /// <summary>
        /// Token cache of type RnTokenData, locked the same way as the two SignInData caches.
        /// </summary>
        private RnTokenData _rnSignData;
        /// <summary>
        /// 此参数为缓存，有线程锁使用需要注意
        /// </summary>
        public RnTokenData RnSignData
        {
            get
            {
                lock (_rnSignDataLock)
                {
                    return _rnSignData;
                }
            }
            set
            {
                lock (_rnSignDataLock)
                {
                    _rnSignData = value;
                }
            }
        }
        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrMsg = "";
    }

    /// <summary>
    /// 人脸性别
    /// </summary>
    public class FaceSexDataPB
    {
        /// <summary>
        /// 男
        /// </summary>
        public long male = 0;
        /// <summary>
        /// 女
        /// </summary>
        public long female = 0;
        /// <summary>
        /// 未知
        /// </summary>
        public long unknown = 0;
    }

    /// <summary>
    /// Aggregate of the per-hour, per-age and per-gender figures; PeopleTotal starts at 0, while
    /// the three reference properties stay null until a caller assigns them, so reading them needs
    /// a null check.
    /// </summary>
    public class FaceTotalDataPB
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
        public FaceHoursData FaceHoursData { get; set; }
        /// <summary>
        /// 年龄分布
        /// </summary>
        public FaceAgeDataPB[] FaceAgeDataArr { get; set; }
        /// <summary>
        /// 性别分布
        /// </summary>
        public FaceSexDataPB FaceSexDataPB { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrMsg = "";
    }
    /// <summary>
    /// 人脸信息
    /// </summary>
    public class PLInfoForPB
    {
        /// <summary>
        /// The face box is stored as a top-left X and Y plus Width and Height; every field starts
        /// at 0, and the setters store any value, including negatives, without checks.
        /// </summary>
        private int x = 0;
        /// <summary>
        /// 人脸框X坐标
        /// </summary>
        public int X
        {
            get
            {
                return x;
            }
            set
            {
                x = value;
            }
        }
        private int y = 0;
        /// <summary>
        /// 人脸框Y坐标
        /// </summary>
        public int Y
        {
            get
            {
                return y;
            }
            set
            {
                y = value;
            }
        }
        private int width = 0;
        /// <summary>
        /// 人脸框宽度
        /// </summary>
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }
        private int height = 0;
        /// <summary>
        /// 人脸框高度
        /// </summary>
        public int Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
            }
        }
        /// <summary>
        /// Defaults to 0 and, like the box fields, is stored as given.
        /// </summary>
        private int _aaa = 0;
        public int aaa
        {
            get
            {
                return _aaa;
            }
            set
            {
                _aaa = value;
            }
        }
    }
}
