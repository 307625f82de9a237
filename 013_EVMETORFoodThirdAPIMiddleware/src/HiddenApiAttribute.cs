using System;

namespace EVMETOR.Food.ThirdAPI.Middleware
{
    /// <summary>
    /// 隐藏不对外暴露的API
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class HiddenApiAttribute : Attribute
    {
    }
}
