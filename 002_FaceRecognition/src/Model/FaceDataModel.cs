using Emgu.CV;
using FaceRecognition.Model.ReadSense;
using FaceRecognition.Model.Reconova;
using EvmetorAlipay2Core;
using DalreVo;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

namespace FaceRecognition.Model
{
    #region 刷脸支付SDK
    /// <summary>
    /// 刷脸支付下单入参（基础）
    /// </summary>
    [Serializable]
    public class FacePayParam
    {
        private string _sub_mch_id;
        /// <summary>
        /// 微信子商户号/支付宝商家二级商户号
        /// </summary>
        public string sub_mch_id
        {
            get
            {
                return _sub_mch_id;
            }
            set
            {
                _sub_mch_id = value;
            }
        }
        private string _store_id;
        /// <summary>
        /// 门店id
        /// </summary>
        public string store_id
        {
            get
            {
                return _store_id;
            }
            set
            {
                _store_id = value;
            }
        }
        private string _store_name;
        /// <summary>
        /// 门店名称
        /// </summary>
        public string store_name
        {
            get
            {
                return _store_name;
            }
            set
            {
                _store_name = value;
            }
        }
        /// <summary>
        /// Holds only letters and digits, per the field's own rule. Nothing here enforces it, so
        /// validate it before it is set.
        /// </summary>
        private string _flow_no;
        /// <summary>
        /// 自订流水单号--只能是字母、数字
        /// </summary>
        public string flow_no
        {
            get
            {
                return _flow_no;
            }
            set
            {
                _flow_no = value;
            }
        }
        /// <summary>
        /// Kept as a string in fen (the smallest currency unit), so 12.50 yuan is sent as "1250".
        /// Callers must format it themselves, because nothing here converts it.
        /// </summary>
        private string _total_fee;
        /// <summary>
        /// 支付总金额--前台使用分做单位
        /// </summary>
        public string total_fee
        {
            get
            {
                return _total_fee;
            }
            set
            {
                _total_fee = value;
            }
        }
        private string _quantity;
        /// <summary>
        /// 数量--收银机的商品数
        /// </summary>
        public string quantity
        {
            get
            {
                return _quantity;
            }
            set
            {
                _quantity = value;
            }
        }
        private string _key;
        /// <summary>
        /// 密钥--微信@key
        /// </summary>
        public string key
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
            }
        }
        private string _softdog_id;
        /// <summary>
        /// 客户加密狗ID--设备的唯一标识
        /// </summary>
        public string softdog_id
        {
            get
            {
                return _softdog_id;
            }
            set
            {
                _softdog_id = value;
            }
        }
        private string _evmetor_oper_id;
        /// <summary>
        /// 收银员编号
        /// </summary>
        public string evmetor_oper_id
        {
            get
            {
                return _evmetor_oper_id;
            }
            set
            {
                _evmetor_oper_id = value;
            }
        }
        private string _evmetor_oper_name;
        /// <summary>
        /// 收银员姓名
        /// </summary>
        public string evmetor_oper_name
        {
            get
            {
                return _evmetor_oper_name;
            }
            set
            {
                _evmetor_oper_name = value;
            }
        }
        private string _evmetor_posid;
        /// <summary>
        /// Siss收银机ID
        /// </summary>
        public string evmetor_posid
        {
            get
            {
                return _evmetor_posid;
            }
            set
            {
                _evmetor_posid = value;
            }
        }
        /// <summary>
        /// The WeChat list uses the ali_goods_detail element type and the Alipay list uses
        /// goods_detail, so do not swap them by name. Both are null until set, so check for null
        /// before iterating.
        /// </summary>
        private List<ali_goods_detail> _goods_detail_wx = null;
        /// <summary>
        /// (微信) 需要参与优惠的订单中商品的详情
        /// </summary>
        public List<ali_goods_detail> goods_detail_wx
        {
            get
            {
                return _goods_detail_wx;
            }
            set
            {
                _goods_detail_wx = value;
            }
        }
        private List<goods_detail> _goods_detail_ali = null;
        /// <summary>
        /// (支付宝)商品明细列表
        /// </summary>
        public List<goods_detail> goods_detail_ali
        {
            get
            {
                return _goods_detail_ali;
            }
            set
            {
                _goods_detail_ali = value;
            }
        }
        private string productName;
        /// <summary>
        /// 商品描述
        /// </summary>
        public string ProductName
        {
            get
            {
                return productName;
            }
            set
            {
                productName = value;
            }
        }
        private string _appId;
        /// <summary>
        /// 微信appid RSA格式字符串
        /// </summary>
        public string appId
        {
            get
            {
                return _appId;
            }
            set
            {
                _appId = value;
            }
        }
        private string _publicKey;

        /// <summary>
        /// 支付宝 公钥
        /// </summary>
        public string publicKey
        {
            get
            {
                return _publicKey;
            }
            set
            {
                _publicKey = value;
            }
        }
        private string _privateKey;
        /// <summary>
        /// 支付宝 私钥
        /// </summary>
        public string privateKey
        {
            get
            {
                return _privateKey;
            }
            set
            {
                _privateKey = value;
            }
        }

        /// <summary>
        /// 0 means not the ISV route. The field starts at 0 when never assigned.
        /// </summary>
        private int _is_isv_auth = 0;
        /// <summary>
        /// 是否走ISV服务商支付宝刷脸
        /// </summary>
        public int is_isv_auth
        {
            get
            {
                return _is_isv_auth;
            }
            set
            {
                _is_isv_auth = value;
            }
        }
        /// <summary>
        /// Plain string with no default, so it is null unless set.
        /// </summary>
        public string DeviceType { get; set; }
    }

    /// <summary>
    /// 刷脸支付初始化入参（基础）
    /// </summary>
    [Serializable]
    public class FaceInitParam
    {
        private string _sub_mch_id;
        /// <summary>
        /// 微信子商户号/支付宝商家二级商户号
        /// </summary>
        public string sub_mch_id
        {
            get
            {
                return _sub_mch_id;
            }
            set
            {
                _sub_mch_id = value;
            }
        }
        private string _store_id;
        /// <summary>
        /// 门店id
        /// </summary>
        public string store_id
        {
            get
            {
                return _store_id;
            }
            set
            {
                _store_id = value;
            }
        }
        private string _store_name;
        /// <summary>
        /// 门店名称
        /// </summary>
        public string store_name
        {
            get
            {
                return _store_name;
            }
            set
            {
                _store_name = value;
            }
        }
    }
    /// <summary>
    /// 微信刷脸支付初始化状态
    /// </summary>
    public class WxFacePayInit
    {
        /// <summary>
        /// Static state shared by every caller in the process. It starts as NONE until an
        /// initialisation attempt sets it, and reads and writes are not synchronised.
        /// </summary>
        private static WxFacePayInitStatus wxFaceStatus = WxFacePayInitStatus.NONE;
        /// <summary>
        /// 微信刷脸初始化成功状态
        /// </summary>
        public static WxFacePayInitStatus WxFaceStatus
        {
            get
            {
                return wxFaceStatus;
            }
            set
            {
                wxFaceStatus = value;
            }
        }
        /// <summary>
        /// Starts empty rather than null, so readers can use it without a null check until
        /// something assigns null.
        /// </summary>
        private static string errMsg = string.Empty;
        /// <summary>
        /// 错误信息
        /// </summary>
        public static string ErrMsg
        {
            get
            {
                return errMsg;
            }
            set
            {
                errMsg = value;
            }
        }
    }
    #endregion

    /// <summary>
    /// VIP购买数据
    /// </summary>
    public class BuyData
    {
        private decimal vipAmt;
        /// <summary>
        /// VIP顾客购买消费总金额
        /// </summary>
        public decimal VIPAmt
        {
            get
            {
                return vipAmt;
            }
            set
            {
                vipAmt = value;
            }
        }
        private decimal notVipAmt;
        /// <summary>
        /// 非VIP顾客购买消费总金额
        /// </summary>
        public decimal NotVipAmt
        {
            get
            {
                return notVipAmt;
            }
            set
            {
                notVipAmt = value;
            }
        }
    }

    /// <summary>
    /// 客流量
    /// </summary>
    public class CustomerFlow
    {
        /// <summary>
        /// VIP顾客客流量
        /// </summary>
        public long? vip_count
        {
            get;
            set;
        }
        /// <summary>
        /// 非VIP顾客客流量
        /// </summary>
        public long? normal_count
        {
            get;
            set;
        }
    }
    /// <summary>
    /// 时间范围
    /// </summary>
    public class DateValue
    {
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime StartTime
        {
            get;
            set;
        }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime
        {
            get;
            set;
        }
    }
    /// <summary>
    /// 人脸年龄
    /// </summary>
    public class FaceAgeData
    {
        /// <summary>
        /// 年龄范围
        /// </summary>
        public string age_range
        {
            get;
            set;
        }
        /// <summary>
        /// 人数统计
        /// </summary>
        public long? count
        {
            get;
            set;
        }
    }
    /// <summary>
    /// 人脸年龄
    /// </summary>
    public class FaceAgeData_Ex
    {
        /// <summary>
        /// 年龄
        /// </summary>
        public string age
        {
            get;
            set;
        }
        /// <summary>
        /// 人数统计
        /// </summary>
        public long? count
        {
            get;
            set;
        }
    }
    /// <summary>
    /// 人脸数据
    /// </summary>
    public class FaceData
    {
        /// <summary>
        /// 人脸抓拍id
        /// </summary>
        public string FaceID
        {
            get;
            set;
        }
        /// <summary>
        /// 人脸抓拍图片Url
        /// </summary>
        public string PicUrl
        {
            get;
            set;
        }
        /// <summary>
        /// 人脸抓拍图片
        /// </summary>
        public Image Pic
        {
            get;
            set;
        }
        /// <summary>
        /// 人脸抓拍年龄
        /// </summary>
        public int? Age
        {
            get;
            set;
        }
    }
    /// <summary>
    /// 刷脸返回结果
    /// </summary>
    public class AliFacePayResult
    {
        /// <summary>
        /// 支付结果码
        /// </summary>
        public string code
        {
            get;
            set;
        }
        /// <summary>
        /// 支付结果信息
        /// </summary>
        public string msg
        {
            get;
            set;
        }
        /// <summary>
        /// 交易号
        /// </summary>
        public string trade_no
        {
            get;
            set;
        }
        /// <summary>
        /// 刷脸订单号
        /// </summary>
        public string out_trade_no
        {
            get;
            set;
        }
        /// <summary>
        /// 人脸Token
        /// </summary>
        public string ftoken
        {
            get;
            set;
        }
        /// <summary>
        /// 支付宝UID
        /// </summary>
        public string uid
        {
            get;
            set;
        }
    }
    /// <summary>
    /// 刷脸返回结果
    /// </summary>
    public class AliFaceLiveResult
    {
        /// <summary>
        /// 支付宝UID
        /// </summary>
        public string uid { get; set; }
    }
    /// <summary>
    /// 支付宝人脸识别返回结果集
    /// </summary>
    public class ZFBFaceInfo
    {
        public string ftoken { get; set; }
        public string uid { get; set; }
    }
    /// <summary>
    /// 阿里刷脸支付SDK DLL
    /// </summary>
    public class AliFacePaySDKcs
    {
        public delegate void CallbackDelegate(String info);
        /// <summary>
        /// The delegates handed to the native calls are kept in static fields. Keeping a reference
        /// keeps them from being garbage-collected while native code may still call back. Store the
        /// delegate here before passing it, and do not pass a temporary lambda.
        /// </summary>
        public static CallbackDelegate ZolozInfoCallback;
        public static CallbackDelegate ZolozCallback;
        /// <summary>
        /// All four entry points bind to the same native library with Cdecl and ANSI strings, so
        /// non-ANSI characters in the info strings may not survive marshalling.
        /// </summary>
        [DllImport("stp_shared.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void zolozInstall2(String info);
        [DllImport("stp_shared.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void zolozGetMetaInfo2(String info, CallbackDelegate ZolozInfoCallback);
        [DllImport("stp_shared.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void zolozVerify2(String zimId, String info, CallbackDelegate ZolozCallback);//callback func
        [DllImport("stp_shared.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void zolozUninstall2();
    }
    /// <summary>
    /// 支付宝SDK入参
    /// </summary>
    public class AliPayFaceParam
    {
        /// <summary>
        /// 支付宝  服务商PID
        /// </summary>
        public string isv_pid { get; set; }
        /// <summary>
        /// 支付宝 子商户PID
        /// </summary>
        public string mch_pid { get; set; }

    }

    /// <summary>
    /// 支付输入参数
    /// </summary>
    public class AliinputParam
    {
        public string wifimac { get; set; }
        public string deviceMac { get; set; }
        public string deviceNum { get; set; }
        public string storeCode { get; set; }     // 店铺编号
        public string merchantId { get; set; }    // 渠道商户ID
        public string partnerId { get; set; }
        public string appId { get; set; }
    }
    /// <summary>
    /// 初始化 返回结果
    /// </summary>
    public class MetaInfo
    {
        public string code { get; set; }
        public string metainfo { get; set; }
    }

    /// <summary>
    /// 人脸查询验证 返回结果
    /// </summary>
    public class AliFaceInfo
    {
        /// <summary>
        /// 返回码
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 人脸token
        /// </summary>
        public string ftoken { get; set; }
        /// <summary>
        /// 消息
        /// </summary>
        public string msg { get; set; }
        /// <summary>
        /// 人脸核身
        /// </summary>
        public string zimId { get; set; }
        public string result { get; set; }
    }
    /// <summary>
    /// 人脸认证ID
    /// </summary>
    public class AliFacePayid
    {
        /// <summary>
        /// 人脸token
        /// </summary>
        public string ftoken { get; set; }
        /// <summary>
        /// 支付宝uid
        /// </summary>
        public string alipayUid { get; set; }
    }
    /// <summary>
    /// 口碑刷脸初始化入参
    /// </summary>
    public class AbcpInitItem
    {
        public string appId { get; set; }
        public string merchantId { get; set; }
        public string deviceNum { get; set; }
        public string partnerId { get; set; }
        public string bpaasSign { get; set; }
        /// <summary>
        /// bpaasSign字符串
        /// </summary>
        public string encode_sys_ansi { get; set; }
    }

    /// <summary>
    /// 人脸扫描入参
    /// </summary>
    public class AbcpStartServiceItem
    {
        /// <summary>
        /// 店铺编号 saasId门店id+时间戳+随机数
        /// </summary>
        public string serviceId { get; set; }
        /// <summary>
        /// 交易金额 保留2位小数
        /// </summary>
        public decimal tradeAmount { get; set; }
        /// <summary>
        /// 采集UI模式，默认0
        /// </summary>
        public int captureUIMode { get; set; }
    }

    /// <summary>
    /// 扫脸返回结果
    /// subCode=SUCCESS;
    /// </summary>
    public class AbcpResponseResult
    {
        /// <summary>
        /// 结果码 200成功，失败如下：
        /// 530	认证失败
        /// 544	人脸识别SDK无操作，等待超时
        /// 545	人脸识别SDK无操作，等待超时
        /// 58	摄像头打开失败
        /// 其他	认证失败，sub_code为int
        /// </summary>
        public int code { get; set; }
        public string subCode { get; set; }
        public string subMessage { get; set; }
        /// <summary>
        /// 支付宝服务编号
        /// </summary>
        public string serviceId { get; set; }
        /// <summary>
        /// 交易金额
        /// </summary>
        public decimal tradeAmount { get; set; }
        /// <summary>
        /// SDK调用开始时间
        /// </summary>
        public string callStartTimeMs { get; set; }
        /// <summary>
        /// 调用追踪ID
        /// </summary>
        public string traceId { get; set; }
    }

    /// <summary>
    /// 刷脸SDK 口碑支付入参
    /// </summary>
    public class AbcpPayItem
    {
        /// <summary>
        /// 刷脸返回的token
        /// </summary>
        public string ftoken { get; set; }
        /// <summary>
        /// 口碑 动作码
        /// </summary>
        public string action { get; set; }
        /// <summary>
        /// 实名认证 名称
        /// </summary>
        public string certName { get; set; }
        /// <summary>
        /// //口碑 支付宝用户UID
        /// </summary>
        public string alipayUid { get; set; }
        /// <summary>
        /// //口碑 支付宝Face_ID
        /// </summary>
        public string faceId { get; set; }
        /// <summary>
        /// 条码 28开头
        /// </summary>
        public string barCode { get; set; }
        /// <summary>
        /// 口碑  800 使用会员卡付款。
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// //返回码 209 错误
        /// </summary>
        public string retcode { get; set; }
        /// <summary>
        /// //返回子码
        /// </summary>
        public string retSubCode { get; set; }
        /// <summary>
        /// //应答返回码说明
        /// </summary>
        public string retmessage { get; set; }
        /// <summary>
        /// //交易金额String.valueOf(Double)
        /// </summary>
        public string tradeAmount { get; set; }
    }
    /// <summary>
    /// 口碑支付返回结果
    /// </summary>
    public class AbcpPayResponse
    {
        /// <summary>
        /// 结果码 200成功，失败如下：
        /// 530	认证失败
        /// 544	人脸识别SDK无操作，等待超时
        /// 545	人脸识别SDK无操作，等待超时
        /// 58	摄像头打开失败
        /// 其他	认证失败，sub_code为int
        /// </summary>
        public int code { get; set; }
        public string subCode { get; set; }
        public string subMessage { get; set; }
        /// <summary>
        /// //支付宝支付条码
        /// </summary>
        public string barCode { get; set; }
        /// <summary>
        /// //人脸token
        /// </summary>
        public string ftoken { get; set; }
        /// <summary>
        /// //支付宝uid
        /// </summary>
        public string alipayUid { get; set; }
        /// <summary>
        /// //交易金额
        /// </summary>
        public decimal tradeAmount { get; set; }
        /// <summary>
        /// Null unless the response carried a payment item, so check before reading.
        /// </summary>
        public AbcpPayItem result { get; set; }
        /// <summary>
        /// 支付宝服务编号
        /// </summary>
        public string serviceId { get; set; }
        /// <summary>
        /// 采集UI模式，默认0
        /// </summary>
        public int captureUIMode { get; set; }
        /// <summary>
        /// SDK调用开始时间
        /// </summary>
        public string callStartTimeMs { get; set; }
        /// <summary>
        /// 调用追踪ID
        /// </summary>
        public string traceId { get; set; }
    }
    /// <summary>
    /// 收银机调用信息
    /// </summary>
    public class FaceDataReturn
    {
        /// <summary>
        /// 调用结果  成功true/失败false
        /// </summary>
        public bool status { get; set; }
        /// <summary>
        /// 如果失败 这里是错误信息
        /// </summary>
        public string msg { get; set; }

        public string outTradeNo { get; set; }
        /// <summary>
        /// 微信支付支付宝支付返回标识—UID
        /// </summary>
        public string Uid { get; set; }
        /// <summary>
        /// 微信返回FaceCode支付宝返回ftoken
        /// </summary>
        public string FaceCode { get; set; }

        /// <summary>
        /// 微信appid
        /// </summary>
        public string appId { get; set; }

        /// <summary>
        /// 微信(商户号)或者支付宝(服务商子商户)pid
        /// </summary>
        public string mch_id { get; set; }

        /// <summary>
        /// Tells which channel filled Uid and FaceCode, WeChat face_code or Alipay ftoken.
        /// </summary>
        public FacePayType FaceDeviceType { get; set; }

        /// <summary>
        /// 微信消费者openId
        /// </summary>
        public string OpenID { get; set; }
        /// <summary>
        /// 子账号信息
        /// </summary>
        public string SubOpenId { get; set; }
        /// <summary>
        /// 人脸图像
        /// </summary>
        public string ftoken { get; set; }
    }
    /// <summary>
    /// 支付宝调用返回结果
    /// </summary>
    public class FaceDataReturnALI
    {
        /// <summary>
        /// true或false
        /// </summary>
        public bool status { get; set; }
        /// <summary>
        /// 返回的信息
        /// </summary>
        public string msg { get; set; }
        /// <summary>
        /// 订单号
        /// </summary>
        public string outTradeNo { get; set; }
        /// <summary>
        /// INFO 认证时返回的信息
        /// </summary>
        public string info { get; set; }

    }
    /// <summary>
    /// 微信调用返回结果
    /// </summary>
    public class FaceDataReturnWX
    {
        /// <summary>
        /// true或false
        /// </summary>
        public bool status { get; set; }
        /// <summary>
        /// 返回的信息
        /// </summary>
        public string msg { get; set; }
        /// <summary>
        /// 订单号，未缴费为空
        /// </summary>
        public string outTradeNo { get; set; }
        /// <summary>
        /// 人脸图像
        /// </summary>
        public string FaceCode { get; set; }
        /// <summary>
        /// 微信用户标识
        /// </summary>
        public string OpenId { get; set; }
        /// <summary>
        /// 公众号ID--微信分配的公众账号ID
        /// </summary>
        public string AppId { get; set; }
        /// <summary>
        /// 微信(父商户号)sub_mch_id   非服务商模式：这里传的就直接是商户号
        /// </summary>
        public string Mch_id { get; set; }
        /// <summary>
        /// 订单号
        /// </summary>
        public string OutTradeNo { get; set; }
    }
    /// <summary>
    /// 全局变量
    /// </summary>
    public class FacePayGvar
    {
        /// <summary>
        /// Process-wide payment state, all static with no locking. Every reader sees the last write
        /// from any thread.
        /// </summary>
        private static FacePayType _faceType = FacePayType.NONE;
        /// <summary>
        /// WX 微信  ZFB  支付宝
        /// </summary>
        public static FacePayType FaceType
        {
            get
            {
                return FacePayGvar._faceType;
            }
            set
            {
                FacePayGvar._faceType = value;
            }
        }
        /// <summary>
        /// 初始化 TRUE 或FALSE
        /// </summary>
        private static bool _isInit = false;
        public static bool IsInit
        {
            get
            {
                return FacePayGvar._isInit;
            }
            set
            {
                FacePayGvar._isInit = value;
            }
        }
        /// <summary>
        /// 是否写日志
        /// </summary>
        private static bool _writelog = true;
        public static bool Writelog
        {
            get
            {
                return _writelog;
            }
            set
            {
                _writelog = value;
            }
        }
        /// <summary>
        /// 父商户号
        /// </summary>
        private static string _parentid = string.Empty;
        public static string Parentid
        {
            get
            {
                return _parentid;
            }
            set
            {
                _parentid = value;
            }
        }
        /// <summary>
        /// 子商户号
        /// </summary>
        private static string _merchatid = string.Empty;
        public static string Merchatid
        {
            get
            {
                return _merchatid;
            }
            set
            {
                _merchatid = value;
            }
        }
        /// <summary>
        /// 公众ID
        /// </summary>
        private static string _appId = string.Empty;
        public static string AppId
        {
            get
            {
                return _appId;
            }
            set
            {
                _appId = value;
            }
        }
        /// <summary>
        /// 商户Key
        /// </summary>
        private static string _mchId = string.Empty;
        public static string MchId
        {
            get
            {
                return _mchId;
            }
            set
            {
                _mchId = value;
            }
        }
        /// <summary>
        /// Expires_In(腾讯介绍的授权码信息有效期2592000秒 30 天)
        /// </summary>
        private static double _expires_in = 0;
        public static double Expires_in
        {
            get
            {
                return _expires_in;
            }
            set
            {
                _expires_in = value;
            }
        }
        /// <summary>
        ///  authinfo用来获取用户的openid。 和刷脸的faceid有绑定关系。
        /// </summary>
        private static string _authInfo = string.Empty;
        public static string AuthInfo
        {
            get
            {
                return _authInfo;
            }
            set
            {
                _authInfo = value;
            }
        }
        /// <summary>
        /// 授权码截止日期
        /// </summary>
        private static DateTime _lastTime = System.DateTime.Now;
        /// <summary>
        /// Initialised to the time the type is first touched, not to a real expiry. Before an
        /// authorization is stored, a "now &gt; LastTime" check already treats the cached AuthInfo
        /// as expired.
        /// </summary>
        public static DateTime LastTime
        {
            get
            {
                return _lastTime;
            }
            set
            {
                _lastTime = value;
            }
        }

        /// <summary>
        /// 是否是服务商机具
        /// </summary>
        public static MachineType MachineType { get; set; }
        /// <summary>
        /// Defaults to false, like any static bool, until initialisation sets it.
        /// </summary>
        public static bool FaceAbcpInit { get; set; }
    }

    /// <summary>
    /// 刷脸接口－微信－公共入参
    /// </summary>
    public class SDKCommonParam
    {
        /// <summary>
        /// 功能码
        /// </summary>
        public string cmd { get; set; }
        /// <summary>
        /// 版本号 默认1
        /// </summary>
        public string version { get; set; }
        /// <summary>
        /// 时间戳
        /// </summary>
        public long now { get; set; }
    }
    /// <summary>
    /// 刷脸接口－微信－公共入参
    /// </summary>
    public class SDKComParmEX
    {
        /// <summary>
        /// 功能码
        /// </summary>
        public string cmd { get; set; }
        /// <summary>
        /// 版本号 默认1
        /// </summary>
        public string version { get; set; }
        /// <summary>
        /// 时间戳
        /// </summary>
        public long now { get; set; }
        /// <summary>
        /// 公众ID
        /// </summary>
        public string appid { get; set; }
        /// <summary>
        /// 父商户号
        /// </summary>
        public string mch_id { get; set; }
        /// <summary>
        /// 子商户号
        /// </summary>
        public string sub_mch_id { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public string store_id { get; set; }
        /// <summary>
        /// 商户订单号
        /// </summary>
        public string out_trade_no { get; set; }
        /// <summary>
        /// 支付总额
        /// </summary>
        public string total_fee { get; set; }
        /// <summary>
        ///  固定送 FACEAUTH
        /// </summary>
        public string face_authtype { get; set; }
        /// <summary>
        /// authinfo用来获取用户的openid。 和刷脸的faceid有绑定关系。
        /// </summary>
        public string authinfo { get; set; }
        /// <summary>
        /// 屏幕序号  主机器为0 副屏为1
        /// </summary>
        public string screen_index { get; set; }
    }

    /// <summary>
    /// 人脸HD返回OpenId及UID
    /// </summary>
    public class FaceCodeAndOpenID
    {
        public string face_code { get; set; }
        public string openid { get; set; }
        public string sub_openid { get; set; }
        public string return_code { get; set; }
        public string return_msg { get; set; }
        /// <summary>
        /// 顾客昵称
        /// </summary>
        public string nickname { get; set; }
        /// <summary>
        /// 二维码支付时需要用到的授权码。
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// unionid错误代码
        /// </summary>
        public string unionid_code { get; set; }
        /// <summary>
        /// unionid错误内容
        /// </summary>
        public string unionid_msg { get; set; }
    }

    /// <summary>
    /// (微信)更新状态
    /// </summary>
    public class UpdateResult
    {
        public string cmd { get; set; }
        public string version { get; set; }
        public long now { get; set; }
        public string appid { get; set; }
        public string mch_id { get; set; }
        public string store_id { get; set; }
        public string authinfo { get; set; }
        public string payresult { get; set; }
    }
    /// <summary>
    /// 获取服务开启状态
    /// </summary>
    public class StopWxpayface
    {
        public string cmd { get; set; }
        public string version { get; set; }
        public long now { get; set; }
        public string appid { get; set; }
        public string mch_id { get; set; }
        public string authinfo { get; set; }
    }
    /// <summary>
    /// 初始化结果
    /// </summary>
    public class InitRef
    {
        public string return_code { get; set; }
        public string return_msg { get; set; }
    }
    public class RawData
    {
        public string rawdata { get; set; }
        public string return_code { get; set; }
        public string return_msg { get; set; }
    }
    /// <summary>
    /// 上传交易数据
    /// </summary>
    public class UploadTradeInfoWX
    {
        /// <summary>
        /// 微信子商户号
        /// </summary>
        public string sub_mch_id { get; set; }
        /// <summary>
        /// (微信)刷脸订单号
        /// </summary>
        public string out_trade_no { get; set; }
    }

    /// <summary>
    /// 上传交易数据
    /// </summary>
    public class UploadTradeModel
    {
        /// <summary>
        /// 功能码
        /// </summary>
        public string cmd { get; set; }
        /// <summary>
        /// 版本号 默认1
        /// </summary>
        public string version { get; set; }
        /// <summary>
        /// 时间戳
        /// </summary>
        public long now { get; set; }
        /// <summary>
        /// 微信父商户号
        /// </summary>
        public string mch_id { get; set; }
        /// <summary>
        /// 微信子商户号
        /// </summary>
        public string sub_mch_id { get; set; }
        /// <summary>
        /// (微信)刷脸订单号
        /// </summary>
        public string out_trade_no { get; set; }
    }

    /// <summary>
    /// (微信)获取当前顾客对应用户的openid，和刷脸的faceid有绑定关系，有效时间90s
    /// 获取当前顾客对应用户的openid
    /// </summary>
    public class GetWxpayfaceUserInfoModel
    {
        /// <summary>
        /// 功能码
        /// </summary>
        public string cmd { get; set; }
        /// <summary>
        /// 公众ID
        /// </summary>
        public string appid { get; set; }
        /// <summary>
        /// 父商户号
        /// </summary>
        public string mch_id { get; set; }
        /// <summary>
        /// 公众ID
        /// </summary>
        public string sub_appid { get; set; }
        /// <summary>
        /// 子商户号
        /// </summary>
        public string sub_mch_id { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public string store_id { get; set; }
        /// <summary>
        ///  固定送 FACEAUTH
        /// </summary>
        public string face_authtype { get; set; }
        /// <summary>
        /// authinfo用来获取用户的openid。 和刷脸的faceid有绑定关系。
        /// </summary>
        public string authinfo { get; set; }
        /// <summary>
        /// 是否需要返回UNIONID
        /// </summary>
        public string ask_unionid { get; set; }
        /// <summary>
        /// 屏幕序号  主机器为0 副屏为1
        /// </summary>
        public string screen_index { get; set; }
    }
    /// <summary>
    /// 获取当前顾客对应用户的openid
    /// </summary>
    public class GetWxpayfaceUserInfoReturn
    {
        public string return_code { get; set; }
        public string return_msg { get; set; }
        public string openid { get; set; }
        public string sub_openid { get; set; }
        /// <summary>
        /// 顾客昵称
        /// </summary>
        public string nickname { get; set; }
        /// <summary>
        /// 二维码支付时需要用到的授权码。
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// unionid错误代码
        /// </summary>
        public string unionid_code { get; set; }
        /// <summary>
        /// unionid错误内容
        /// </summary>
        public string unionid_msg { get; set; }
    }
    /// <summary>
    /// 通用型返回
    /// </summary>
    public class SDKResponse
    {
        /// <summary>
        /// true/false
        /// </summary>
        public bool Status { get; set; }
        /// <summary>
        /// 错误信息
        /// </summary>
        public string Msg { get; set; }
    }
    /// <summary>
    /// 获取当前顾客对应用户的openid
    /// </summary>
    public class GetWxpayfaceUserInfo : SDKResponse
    {
        public string openid { get; set; }
        public string sub_openid { get; set; }
        /// <summary>
        /// 顾客昵称
        /// </summary>
        public string nickname { get; set; }
        /// <summary>
        /// 二维码支付时需要用到的授权码。
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// unionid错误代码
        /// </summary>
        public string unionid_code { get; set; }
        /// <summary>
        /// unionid错误内容
        /// </summary>
        public string unionid_msg { get; set; }
    }
    public class FaceTotalData_Ex
    {
        /// <summary>
        /// Defaults to 0. The nested statistics objects stay null until assigned.
        /// </summary>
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
        public List<FaceAgeData_Ex> FaceAgeDataList { get; set; }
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


    #region 结果返回

    /// <summary>
    /// 回调参数类，一个类T为回传结果类型，S为回传的参数
    /// </summary>
    /// <typeparam name="T">回传结果类型</typeparam>
    /// <typeparam name="S">回传的参数类型</typeparam>
    class FuncParamData<T, S>
    {
        /// <summary>
        /// 回调函数，返回值为Func<T>返回
        /// </summary>
        internal Action<T> CallBack;
        /// <summary>
        /// 传入回返回的参数
        /// </summary>
        internal S Param;
    }

    /// <summary>
    /// 通用值类型的返回
    /// </summary>
    public class FuncResult<T>
    {

        /// <summary>
        ///  状态码 true  成功   false  失败
        /// </summary>
        public FuncResultStatus Status
        {
            get;
            set;
        }
        /// <summary>
        /// 状态说明
        /// </summary>
        public string Msg
        {
            get;
            set;
        }
        /// <summary>
        /// 返回的数据
        /// </summary>
        public T Data
        {
            get;
            set;
        }
    }
    #endregion

    /// <summary>
    /// 图像缓存
    /// </summary>
    public static class MicroDictionary
    {
        /// <summary>
        /// Process-wide mutable dictionaries with no locking. Concurrent writers must synchronise
        /// themselves, because Dictionary is not thread-safe for simultaneous writes. Entries stay
        /// referenced until removed, so Mat entries that are removed need disposing by their owner.
        /// </summary>
        public static Dictionary<string, Mat> MicroDicMat = new Dictionary<string, Mat>();
        public static Dictionary<string, string> MicroDicCap = new Dictionary<string, string>();
    }

    /// <summary>
    /// 路径缓存
    /// </summary>
    public static class MicroDictionaryV2
    {
        /// <summary>
        /// Static, shared by the whole process and unsynchronised. Callers writing from several
        /// threads must lock externally.
        /// </summary>
        public static Dictionary<string, string> MicroDicPath = new Dictionary<string, string>();
    }
}
