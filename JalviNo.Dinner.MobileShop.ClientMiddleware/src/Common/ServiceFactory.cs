/*
 * Hands back the implementation of interface T registered in the shared ClientServiceContainer
 * instance.
 */
using JALVINO.BCP;

namespace JalviNo.Dinner.MobileShop.ClientMiddleware.Common
{
    /// <summary>
    /// 服务工厂：由客户端服务容器按接口取实现
    /// </summary>
    public static class ServiceFactory
    {
        public static T CreateService<T>()
        {
            return ClientServiceContainer.Instance.GetService<T>();
        }
    }
}
