/*
 * Parses the framed text messages used on the socket. A frame character sits at each end of a
 * message, and a separator character splits its fields. The string constructor checks the frame,
 * splits the body, and maps the first three fields to RequestID, DataKey and CallMethod. It keeps
 * every field in Params so derived messages can read later positions.
 */
using System;

namespace EVMETOR.Food.ThirdAPI.Middleware {
    /// <summary>
    /// 发送给客户端的socket消息 数据结构：
    /// *+-===+========+方法名=+第一个参数=+操作代码=+操作信息=+操作返回数据+**********************************+
    /// </summary>
    public class BaseSocketMessage {
        public BaseSocketMessage() {
            RequestID = "";
            DataKey = "";
            CallMethod = "";
        }
        
        public BaseSocketMessage(string message) {
            if (message.StartsWith(TrimKey.ToString()) &&
              message.EndsWith(TrimKey.ToString())) {
               // Trim removes every frame character at both ends before the split. For example,
               // frame r1 sep k sep m frame yields Params ["r1","k","m"].
               string msg= message.Trim(TrimKey);
                string[] @params = msg.Split(SplitKey);
                if (@params.Length >= 3) {
                    this.RequestID = @params[0];
                    this.DataKey = @params[1];
                    this.CallMethod = @params[2];
                } else {
                    // A message of one frame character passes the frame check and splits into a
                    // single empty field. With fewer than three fields, the three names are left
                    // empty but Params still holds what was split.
                    this.RequestID = "";
                    this.DataKey = "";
                    this.CallMethod = "";
                }
                this.Params = @params;

            } else {
                // A null message fails before this with a NullReferenceException from StartsWith.
                throw new Exception("message 判定异常:"+message);
            }
        }
        /// <summary>
        /// 参数列表
        /// </summary>
        public string[] Params { get; set; } //0:RequestID,1:DataKey,2:条用方法，
        /// <summary>
        /// RequestID
        /// </summary>
        public string RequestID { get; set; }
        /// <summary>
        /// 数据业务代码标识
        /// </summary>
        public string DataKey { get; set; }
        /// <summary>
        /// 调用方法名
        /// </summary>
        public string CallMethod { get; set; }
        /// <summary>
        /// 发送数据时的 发送起始字符和发送结束字符
        /// </summary>
        public char TrimKey { get { return Convert.ToChar(0x17); } }
        /// <summary>
        /// 数据分隔符
        /// </summary>
        public char SplitKey { get { return Convert.ToChar(0x6); } }
    }
}
