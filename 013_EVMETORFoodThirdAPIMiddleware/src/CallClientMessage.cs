/*
 * Builds and parses call messages sent to a client. A Data field and any number of method
 * parameters follow the three base fields. The string constructor reads them from the split
 * fields, and ToSocketString writes them in the order that constructor expects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace EVMETOR.Food.ThirdAPI.Middleware {
    /// <summary>
    /// Socket应用层消息 消息结构
    /// +-===+========+方法名=+第一个参数=+操作代码=+操作信息=+操作返回数据+
    /// </summary>
    public class CallClientMessage: BaseSocketMessage {
        public CallClientMessage(): base() {
            this.MethodParams = new List<string>();
        }
        /// <summary>
        /// Field 3 is Data and fields 4 onward are MethodParams. Data is read whenever field 3
        /// is present, even if no parameter follows.
        /// </summary>
        public CallClientMessage(string message) : base(message) {
            if (this.Params.Length > 3) {
                // Take(Length - 4) covers everything Skip(4) leaves. With exactly four fields,
                // MethodParams is empty and only Data is set.
                this.MethodParams = System.Linq.Enumerable.ToList(this.Params.Skip<string>(4).Take(this.Params.Length - 4));
                this.Data = this.Params[3];
            } else {
                // With three or fewer fields, Data stays null.
                this.MethodParams = new List<string>();
            }
        }
       
        /// <summary>
        /// 调用参数列表
        /// </summary>
        public List<string> MethodParams { get; set; }
        /// <summary>
        /// 入参对象
        /// </summary>
        public string Data { get; set; }

        public string ToSocketString() {
            StringBuilder str = new StringBuilder();
            str.Append(this.TrimKey);
            str.Append(this.RequestID);
            str.Append(SplitKey);
            str.Append(this.DataKey);
            str.Append(SplitKey);
            str.Append(this.CallMethod);
            str.Append(SplitKey);
            // Data is written even when it is null or empty, so the parameters stay at position 4
            // onward when the message is parsed again.
            str.Append(this.Data);

            if (System.Linq.Enumerable.Count(MethodParams) > 0) {
                foreach(var item in MethodParams) {
                    str.Append(this.SplitKey);
                    // Separator and frame characters inside a parameter become '-'. This keeps a
                    // parameter from splitting into extra fields or ending the frame early.
                    str.Append(item.Replace(SplitKey, '-').Replace(TrimKey, '-'));

                }
            }
            str.Append(TrimKey); //0x17表消息头或尾
            return str.ToString();
        }
    }
}
