/*
 * OauthToken holds a token response together with the local time it was received.
 * AuthorizationPermisson holds the uid, pwd and permission that Utils sends when it requests a
 * token.
 */
using System;

namespace JalviNo.Dinner.KB.ClientMiddleWare
{
    public class OauthToken
    {
        public string access_token { get; set; }

        public string refresh_token { get; set; }

        public string token_type { get; set; }
        /// <summary>
        /// 有效时间3600秒
        /// </summary>
        public int expires_in { get; set; }
        /// <summary>
        /// 授权时间
        /// </summary>
        public DateTime effect_time { get; set; }

        public bool expires_state
        {
            get
            {
                // Expired once the issue time plus the lifetime is in the past. For example, with
                // effect_time 10:00:00 and expires_in 3600, the token counts as expired after
                // 11:00:00. An unset expires_in of 0 makes a token expired at once.
                return this.effect_time.AddSeconds(this.expires_in) < DateTime.Now;
            }
        }
    }

    public class AuthorizationPermisson
    {
        public string uid { get; set; }

        public string pwd { get; set; }

        public string permission { get; set; }
    }
}
