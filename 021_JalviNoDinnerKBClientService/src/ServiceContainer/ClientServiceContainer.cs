namespace JalviNo.Dinner.KB.ClientService.ServiceContainer
{
    /// <summary>
    /// 口碑助手的服务容器（共用 JALVINO.BCP 的容器，服务程序集由宿主设置）
    /// </summary>
    public class ClientServiceContainer : JALVINO.BCP.ClientServiceContainer
    {
    }
}
