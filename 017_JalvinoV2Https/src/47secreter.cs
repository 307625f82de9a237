/*
 * Plain data holders with no logic or attributes, where every member is a public string property.
 * random_str_b appears in three of the four classes, and f_req_rsp_model repeats req_rsa_model's
 * k, v and r along with random_str_b.
 */
using Newtonsoft.Json;

namespace Jalvino.V2Https
{
    public class rsp_aes_model
    {
        public string random_str_a { get; set; }
        public string random_str_b { get; set; }
        public string code { get; set; }
        public string return_code { get; set; }
        public string result_code { get; set; }

    }




    public class req_rsa_model
    {
        public string k { get; set; }
        public string v { get; set; }
        public string r { get; set; }
        
    }


    public class req_aes_model
    {
        public string random_str_b { get; set; }
        public string timestamp { get; set; }
        /// <summary>
        /// total_amount is held as a string, so no numeric format or range is enforced here.
        /// </summary>
        public string total_amount { get; set; }
        public string auth_code { get; set; }
        public string app_id { get; set; }
        public string out_trade_no { get; set; }


    }

    public class f_req_rsp_model
    {
        public string k { get; set; }
        public string v { get; set; }
        public string r { get; set; }
        public string random_str_b { get; set; }

    }

}
