/*
 * Keeps one static instance slot per T, which stays null until assigned.
 */
namespace EVMETOR.Core
{
    /// <summary>
    /// 单例容器：保存某一类型在进程内共用的实例，由使用方创建并赋值。
    /// </summary>
    public static class Singleton<T> where T : class
    {
        public static T Instance { get; set; }
    }
}
