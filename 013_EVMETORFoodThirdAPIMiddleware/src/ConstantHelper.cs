/*
 * Keeps one internal constant: the minimum required version string.
 */
namespace EVMETOR.Food.ThirdAPI.Middleware
{
    internal class ConstantHelper
    {
        /// <summary>
        /// 最低版本要求
        /// </summary>
        internal const string MIN_V = "1.0.3.60";
    }
}
