namespace EVMETOR.Core
{
    /// <summary>
    /// 插件初始化接口：宿主程序加载插件后调用 Initialize。
    /// </summary>
    public interface IInitialization
    {
        void Initialize();
    }
}
