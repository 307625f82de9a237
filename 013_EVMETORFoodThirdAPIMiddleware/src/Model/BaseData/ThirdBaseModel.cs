namespace EVMETOR.Food.ThirdAPI.Middleware.Model.BaseData
{
    /// <summary>
    /// 基础信息响应基类
    /// </summary>
    public class ThirdBaseModel
    {
    }
}
