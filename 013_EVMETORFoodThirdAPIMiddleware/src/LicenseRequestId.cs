namespace EVMETOR.Food.ThirdAPI.Middleware
{
    /// <summary>
    /// eSale/IPOP中Jh_License.exe 的命令参数定义
    /// </summary>
    public class LicenseRequestId
    {
        /// <summary>
        /// 请求登陆加密锁 
        /// </summary>
        public static readonly int iRequestLogin = 1;

        /// <summary>
        /// 请求退出登陆加密锁命令 
        /// </summary>
        public static readonly int iRequestLogout = 2;

        /// <summary>
        /// 请求获取加密锁信息命令 
        /// </summary>
        public static readonly int iRequestDongleInfo = 3;

        /// <summary>
        /// 请求进程延时命令 
        /// </summary>
        public static readonly int iRequestDelay = 4;

        /// <summary>
        /// 请求注册加密锁命令 
        /// </summary>
        public static readonly int iRequestRegistered = 5;

        /// <summary>
        /// 打印信息加密 
        /// </summary>
        public static readonly int iRequestPrint = 6;

        /// <summary>
        /// 刷新信息
        /// </summary>
        public static readonly int iRequestRefresh = 7;

        /// <summary>
        /// 获取用户许可信息
        /// </summary>
        public static readonly int iRequestGrantInfo = 8;

        /// <summary>
        /// 登录状态查询
        /// </summary>
        public static readonly int iRequestOnLine = 9;

        /// <summary>
        /// 获取锁信息
        /// </summary>
        public static readonly int iRequestVersion = 10;

        /// <summary>
        /// 强制退出
        /// </summary>
        public static readonly int iRequestForciblyOut = 11;

        /// <summary>
        /// 登录
        /// </summary>
        public static readonly int iRequestLoginV2 = 12;

        /// <summary>
        /// 登录 支持无头模式
        /// </summary>
        public static readonly int iRequestLoginV3 = 15;

        /// <summary>
        /// 登陆状态查询
        /// </summary>
        public static readonly int iRequestOnLineV2 = 13;

        /// <summary>
        /// 登录状态查询 支持无头模式
        /// </summary>
        public static readonly int iRequestOnLineV3 = 16;

        /// <summary>
        /// 获取锁信息，主要获取客户信息，特殊服务接口可以获取
        /// </summary>
        public static readonly int iRequestGrantInfoV2 = 14;

        /// <summary>
        /// 金额数据加密
        /// </summary>
        public static readonly int iRequestEncryptAmount = 20;

        /// <summary>
        /// 金额数据解密
        /// </summary>
        public static readonly int iRequestDecryptAmount = 21;

        /// <summary>
        /// 字符串数据加密
        /// </summary>
        public static readonly int iRequestEncryptString = 22;

        /// <summary>
        /// 字符串数据解密
        /// </summary>
        public static readonly int iRequestDecryptString = 23;

        /// <summary>
        /// PB专用，字符串数据加密
        /// </summary>
        public static readonly int iRequestPbEncryptString = 24;

        /// <summary>
        /// PB专用，字符串数据解密
        /// </summary>
        public static readonly int iRequestPbDecryptString = 25;    

        /// <summary>
        /// 功能验证，web登陆、支付功能后都需要调用验证
        /// </summary>
        public static readonly int iRequestCheckFunValue = 26;

        /// <summary>
        /// 功能验证非ipop主线调用，web登陆、支付功能后都需要调用验证,支持web二期
        /// </summary>
        public static readonly int iRequestCheckFunValueV2 = 27;

        /// <summary>
        /// 人脸识别功能验证
        /// </summary>
        public static readonly int iRequestCheckFaceRecognition = 29;

        /// <summary>
        /// 人脸识别功能验证，支持二期
        /// </summary>
        public static readonly int iRequestCheckFaceRecognitionV2 = 30;

        /// <summary>
        /// 编码字符串加密 2020
        /// </summary>
        public static readonly int iRequestEncryptStr2020 = 40;

        /// <summary>
        /// 编码字符串解密 2020
        /// </summary>
        public static readonly int iRequestDecryptStr2020 = 41;

        /// <summary>
        /// 批量加密金额数据
        /// </summary>
        public static readonly int iRequestEncryptBatchAmt = 39;

        /// <summary>
        /// 批量解密金额数据
        /// </summary>
        public static readonly int iRequestDecryptBatchAmt = 42;

        /// <summary>
        /// 编码字符串加密 2022
        /// </summary>
        public static readonly int iRequestEncryptStr2019 = 43;

        /// <summary>
        /// 编码字符串解密 2022
        /// </summary>
        public static readonly int iRequestDecryptStr2019 = 44;

        /// <summary>
        /// WEB 外挂 数据加密方法
        /// </summary>
        public static readonly int iRequestWebDataEncrypt = 45;

        /// <summary>
        /// SaleLib 外挂 获取批量手机号加密
        /// </summary>
        public static readonly int iRequestEncryptBatchPhoneno = 46;

        /// <summary>
        /// SaleLib 外挂 获取批量手机号解密
        /// </summary>
        public static readonly int iRequestDecryptBatchPhoneno = 47;

        /// <summary>
        /// 编码字符串加密 2021
        /// </summary>
        public static readonly int iRequestEncrypt2021 = 48;

        /// <summary>
        /// 编码字符串解密 2021
        /// </summary>
        public static readonly int iRequestDecrypt2021 = 49;

        /// <summary>
        /// 删除掉登陆码
        /// </summary>
        public static readonly int iRequestMobilePosCode = 60;
    }
}
