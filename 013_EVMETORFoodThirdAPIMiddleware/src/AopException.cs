/*
 * Defines an exception for this middleware that can carry an error code and an error message apart
 * from the combined exception text.
 */
using System;
using System.Runtime.Serialization;

namespace EVMETOR.Food.ThirdAPI.Middleware {
    class AopException:System.Exception {
        private string errorCode;
        private string errorMsg;

        public AopException() {

        }

        public AopException(string message) : base(message) {

        }

        protected AopException(SerializationInfo info, StreamingContext context) : base(info, context) {

        }

        public AopException(string message, Exception innerException) : base(message, innerException) {

        }

        /// <summary>
        /// The exception message joins the two with a colon, so "E1" and "bad" give "E1:bad". Only
        /// this constructor fills ErrorCode and ErrorMsg; with the other constructors they stay
        /// null.
        /// </summary>
        public AopException(string errorCode, string errorMsg) : base(errorCode + ":" + errorMsg) {
            this.errorCode = errorCode;
            this.errorMsg = errorMsg;
        }

        public string ErrorCode { get { return (errorCode); } }
        public string ErrorMsg { get { return (errorMsg); } }



    }
}
