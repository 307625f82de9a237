namespace JALVINO.BCP
{
    /// <summary>
    /// 标记接口：继承它的服务接口可由服务端通过 Socket 调用
    /// </summary>
    public interface ISocketServiceBase
    {
    }
}
