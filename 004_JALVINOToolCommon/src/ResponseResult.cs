/*
 * Plain result carrier holding a success flag, a message and any payload object.
 */
namespace JALVINO.Tool.Common
{
    /// <summary>
    /// 处理程序统一返回结果
    /// </summary>
    public class ResponseResult
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public object Data { get; set; }
    }
}
