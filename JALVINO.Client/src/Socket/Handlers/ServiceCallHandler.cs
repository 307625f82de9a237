using System;
using System.Linq;
using System.Reflection;
using JALVINO.BCP;
using JALVINO.Client.Socket.Messages;

namespace JALVINO.Client.Socket.Handlers
{
    /// <summary>
    /// 在服务容器中找到服务并执行调用
    /// </summary>
    public class ServiceCallHandler
    {
        private readonly ClientServiceContainer container;

        public ServiceCallHandler(ClientServiceContainer container)
        {
            this.container = container;
        }

        public ServiceResult Handle(ServiceCall call)
        {
            var result = new ServiceResult { Id = call.Id };
            try
            {
                object service = container.GetService(call.Service);
                if (service == null)
                {
                    result.Error = "未找到服务:" + call.Service;
                    return result;
                }
                int argCount = call.Args == null ? 0 : call.Args.Count;
                MethodInfo method = service.GetType().GetMethods()
                    .FirstOrDefault(m => m.Name == call.Method && m.GetParameters().Length == argCount);
                if (method == null)
                {
                    result.Error = "未找到方法:" + call.Service + "." + call.Method;
                    return result;
                }
                object[] args = method.GetParameters().Select((p, i) => call.Args[i].ToObject(p.ParameterType)).ToArray();
                result.Data = method.Invoke(service, args);
            }
            catch (Exception ex)
            {
                result.Error = (ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex).Message;
            }
            return result;
        }
    }
}
