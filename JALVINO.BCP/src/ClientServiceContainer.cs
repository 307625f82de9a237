using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;

namespace JALVINO.BCP
{
    /// <summary>
    /// 客户端服务容器：按接口找到实现类并保留一个实例。
    /// 先找宿主设置的服务程序集，再找已加载的程序集。
    /// </summary>
    public class ClientServiceContainer
    {
        public static Assembly ServiceAssembly { get; set; }

        public static ClientServiceContainer Instance { get; } = new ClientServiceContainer();

        private readonly ConcurrentDictionary<Type, object> services = new ConcurrentDictionary<Type, object>();

        protected ClientServiceContainer()
        {
        }

        public T GetService<T>()
        {
            return (T)GetService(typeof(T));
        }

        public object GetService(Type serviceType)
        {
            object service;
            if (services.TryGetValue(serviceType, out service))
            {
                return service;
            }
            Type implType = Candidates().SelectMany(SafeTypes)
                .FirstOrDefault(t => t.IsClass && !t.IsAbstract && serviceType.IsAssignableFrom(t));
            if (implType == null)
            {
                return null;
            }
            return services.GetOrAdd(serviceType, t => Activator.CreateInstance(implType));
        }

        /// <summary>
        /// 按接口名（Name 或 FullName）取 Socket 服务
        /// </summary>
        public object GetService(string serviceName)
        {
            Type serviceType = Candidates().SelectMany(SafeTypes)
                .FirstOrDefault(t => t.IsInterface && typeof(ISocketServiceBase).IsAssignableFrom(t) && (t.Name == serviceName || t.FullName == serviceName));
            return serviceType == null ? null : GetService(serviceType);
        }

        private static Assembly[] Candidates()
        {
            var loaded = AppDomain.CurrentDomain.GetAssemblies();
            return ServiceAssembly == null ? loaded : new[] { ServiceAssembly }.Concat(loaded.Where(a => a != ServiceAssembly)).ToArray();
        }

        private static Type[] SafeTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null).ToArray();
            }
        }
    }
}
