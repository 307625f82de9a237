/*
 * Builds and parses the replies a client sends back for a call. State, Msg, Code and an optional
 * Data field follow the three base fields. The string constructor reads each by position only when
 * the split produced it, and ToSocketString writes them in the same order.
 */
using System;
using System.Linq;
using System.Text;

namespace EVMETOR.Food.ThirdAPI.Middleware {
    /// <summary>
    /// Socket应用层消息 消息结构
    /// +-===+========+方法名=+第一个参数=+操作代码=+操作信息=+操作返回数据+
    /// </summary>
    public class ClientBackMessage: BaseSocketMessage {

        public ClientBackMessage():base() {

        }
        public ClientBackMessage(string message) : base(message) {
            if (this.Params!=null) {
                // A field is read only if the split produced it. A four-field message sets State
                // and leaves Msg, Code and Data null.
                if (this.Params.Length >= 4)
                    this.State = this.Params[3];
                if (this.Params.Length >= 5)
                    this.Msg = this.Params[4];
                if (this.Params.Length >= 6)
                    this.Code = this.Params[5];
                if (this.Params.Length >= 7)
                    this.Data = this.Params[6];
            }
        }
        /// <summary>
        /// 调用方法操作状态
        /// </summary>
        public string State { get; set; } 
        /// <summary>
        /// 调用方法返回信息
        /// </summary>
        public string Msg { get; set; } 
        /// <summary>
        /// 调用方法的数据出参
        /// </summary>
        public string Data { get; set; }
        /// <summary>
        /// 调用方法的操作代码
        /// </summary>
        public string Code { get; set; } 

        public string ToSocketString() {
            StringBuilder str = new StringBuilder();
            str.Append(this.TrimKey);
            str.Append(this.RequestID);
            str.Append(SplitKey);
            str.Append(this.DataKey);
            str.Append(SplitKey);
            str.Append(this.CallMethod);
            str.Append(SplitKey);
            str.Append(this.State);
            str.Append(this.SplitKey);
            str.Append(this.Msg);
            str.Append(this.SplitKey);
            str.Append(this.Code);
            // Data is written only when it is non-empty, so a reply without Data has six fields
            // and parses back with Data null. State, Msg and Code are always written, and null
            // values appear as empty fields.
            if (!string.IsNullOrEmpty(Data)) {
                str.Append(this.SplitKey);
                // Separator and frame characters in Data become '-' so the reply still splits into
                // the expected fields.
                str.Append(this.Data.Replace(SplitKey, '-').Replace(TrimKey, '-'));
            }
            str.Append(TrimKey); //0x17表消息头或尾

            return str.ToString();
        }
    }
}
