namespace EVMETOR.Food.ThirdAPI.Middleware
{
    /// <summary>
    /// 锁登录结果
    /// </summary>
    public class LockLoginResultData
    {
        /// <summary>
        /// 客户端状态
        /// </summary>
        internal LockState State { get; set; }

        /// <summary>
        /// 客户端类型
        /// </summary>
        internal LockType Type { get; set; }

        /// <summary>
        /// 锁编号
        /// </summary>
        internal string LockNo { get; set; }
        
        /// <summary>
        /// 系列号
        /// </summary>
        internal string SerialNo { get; set; }

        /// <summary>
        /// 服务器时间
        /// </summary>
        internal string SysNewDate { get; set; }
                
        /// <summary>
        /// 操作加密
        /// </summary>
        internal string ControlIdentification { get; set; }
        
        /// <summary>
        /// 注册码
        /// </summary>
        internal string RegNum { get; set; }

        /// <summary>
        /// 分店注册码
        /// </summary>
        internal string BranchRegNum { get; set; }
        
        /// <summary>
        /// 动态密钥
        /// </summary>
        internal string DynamicKey { get; set; }

        /// <summary>
        /// 返回内容
        /// </summary>
        internal string Content { get; set; }

        /// <summary>
        /// 返回签名
        /// </summary>
        internal string Sign { get; set; }

        /// <summary>
        /// 客户端
        /// </summary>
        internal string Customer { get; set; }

        /// <summary>
        /// 是否灌装加密功能
        /// </summary>
        internal bool IsOnline { get; set; }
    }
}
