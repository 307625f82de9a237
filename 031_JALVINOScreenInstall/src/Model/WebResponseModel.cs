/*
 * Result envelope that carries a success flag, a message and two untyped data slots.
 */
using System;

namespace JALVINO.Screen.Install.Model
{
    [Serializable]
    public class WebResponseModel
    {
        /// <summary>
        /// Starts as true, so a new response reports success until something sets it to false.
        /// </summary>
        private bool _sucess = true;

        public bool Success
        {
            get
            {
                return _sucess;
            }
            set
            {
                _sucess = value;
            }
        }

        public string Message { get; set; }

        public Object Data
        {
            get; set;
        }

        public Object Data2
        {
            get; set;
        }

        /// <summary>
        /// Serializes the whole object to JSON with Newtonsoft.
        /// </summary>
        public override string ToString()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }
}
