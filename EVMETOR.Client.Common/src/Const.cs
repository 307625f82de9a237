namespace EVMETOR.Client.Common.Const
{
    /// <summary>
    /// 单据类型（单号前缀）
    /// </summary>
    public enum SheetType
    {
        /// <summary>营业单 B</summary>
        TABLEBILLNO
    }
}
