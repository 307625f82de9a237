/*
 * Runs this client's side of a remote license service: each internal method builds a
 * LicenseRequest for one request id, posts it encrypted, then decrypts the reply and, for some
 * calls, checks the service's RSA signature before parsing tab- or newline-separated fields.
 * LicenseInit lazily fills the shared service URLs and the verification key, and most methods call
 * it right before LicenseV2Request, which serializes, encrypts and hands the body to HttpPost.
 * Most methods report through a return code (0 or -1), a ref message and a ref LockOperResult
 * whose Code carries the service verdict. LicenseVSoftV2 instead fetches a signed version string
 * over GET, and IsLicenseVersionLower compares that string against a fixed version.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace EVMETOR.Food.ThirdAPI.Middleware
{
    /// <summary>
    /// Holds no connection objects, only the lazily built URLs and key, so one instance can serve
    /// repeated calls; each call opens its own HTTP request.
    /// </summary>
    public class LicenseHelperV2
    {
        /// <summary>
        /// URL of the GET endpoint read by LicenseVSoftV2; empty until LicenseInit builds it
        /// together with _url.
        /// </summary>
        private string _url_version = string.Empty;

        /// <summary>
        /// URL that HttpPost sends every encrypted LicenseRequest to; its emptiness is the test
        /// LicenseInit uses to build both URLs once.
        /// </summary>
        private string _url = string.Empty;

        /// <summary>
        /// Base64 body of the RSA public key used by RSACheckContent on signed replies; null until
        /// the first LicenseInit, then reused unchanged.
        /// </summary>
        private StringBuilder _pubKeyPem = null;


        #region ========请求许可服务的方法========
        /// <summary>
        /// 调用 许可服务 在线状态
        /// </summary>
        /// <param name="sysGuid"> </param>
        /// <param name="operId"></param>
        /// <param name="branchNo"></param>
        /// <param name="flag"> 0 -> 不保存；1 -》 保存 </param>
        /// <param name="dynamicKey">动态密钥</param>
        /// <param name="data">请求数据</param>
        /// <param name="result"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        internal int OnlineRefreshSoftV2(string sysGuid, string operId, string branchNo, int flag, string dynamicKey, string data, ref LockOperResult<LockLoginResultData> result, ref string message)
        {
            // The result is filled with a failed, offline default before the try, so callers
            // always get a usable object even when the request or parsing throws.
            result = new LockOperResult<LockLoginResultData>() { Code = LockOperResultCode.Failed, Message = string.Empty, Data = new LockLoginResultData() { IsOnline = false, Content = string.Empty, Sign = string.Empty } };
            try
            {
                // The branch, operator and SysGuid set here are echoed into the signed text below,
                // so the reply is bound to this exact caller identity.
                LicenseRequest dataReq = new LicenseRequest()
                {
                    RequId = LicenseRequestId.iRequestOnLineV2,
                    ProductId = 67,
                    BranchNo = branchNo,
                    OperId = operId,
                    DbHost = LicenseHelperV2Common.DB_ADDR,
                    DbName = LicenseHelperV2Common.DB_NAME,
                    Flag = flag,
                    SysGuid = sysGuid,
                    Data = data
                };
                // Must run before LicenseV2Request, since HttpPost reads _url and the signature
                // check reads _pubKeyPem, both filled here on first use.
                LicenseInit();

                Response<DataContent> responseData = LicenseV2Request(dataReq);

                string strContent = string.Empty;
                try
                {
                    // With no key passed and Flag 0, the shared LicenseHelperV2Common.DynamicKey
                    // is used instead; with Flag 1 an empty key is passed through as is.
                    if (string.IsNullOrEmpty(dynamicKey) && dataReq.Flag == 0)
                    {
                        dynamicKey = LicenseHelperV2Common.DynamicKey;

                    }
                    // If DecryptResponse throws, the empty catch leaves strContent empty, and the
                    // signature check below then runs on that empty text.
                    strContent = LicenseHelperV2Common.DecryptResponse(dynamicKey, responseData.Data.Content);
                }
                catch
                {
                }

                // The signed text joins content, branch, operator and SysGuid with newlines and
                // ends with "\n4"; for content C, branch 0001, operator 1001 and SysGuid G it is
                // "C\n0001\n1001\nG\n4".
                string verifyText = strContent + "\n" + dataReq.BranchNo + "\n" + dataReq.OperId + "\n" + dataReq.SysGuid + "\n4";
                // When the signature does not match, nothing below runs, so the method still
                // returns 0 with result.Code left Failed; callers must read result.Code, not just
                // the return value.
                if (SignatureTool.RSACheckContent(verifyText, responseData.Data.Sign, _pubKeyPem.ToString(), "GB2312", "SHA1", false))
                {
                    Response<string> dataRes = JsonConvert.DeserializeObject<Response<string>>(strContent);
                    if (dataRes != null)
                    {
                        result.Code = (LockOperResultCode)dataRes.Code;
                        result.Message = dataRes.Message ?? string.Empty;
                        result.Version = dataRes.Version;

                        // With Flag 1 the still-encrypted content and its signature are handed
                        // back untouched, so the caller can store and re-verify them later.
                        if (dataReq.Flag == 1)
                        {
                            result.Data.Content = responseData.Data.Content;
                            result.Data.Sign = responseData.Data.Sign;
                        }
                        else
                        {
                            //时间,机构号, 操作员,产品号
                            string[] softInfo = dataRes.Data.Split('\t');
                            // The first tab field must be exactly "yyyy-MM-dd HH:mm:ss"; any other
                            // shape makes ParseExact throw, which lands in the catch and returns
                            // -1.
                            DateTime retTime = DateTime.ParseExact(softInfo[0], "yyyy-MM-dd HH:mm:ss", CultureInfo.CurrentCulture);
                            // The reply time may differ from local time by up to 45 minutes in
                            // either direction; at local 10:00 a reply stamped 09:20 (40 minutes)
                            // passes, one stamped 09:10 (50 minutes) throws.
                            if (Math.Abs((DateTime.Now - retTime).TotalMinutes) > 45)
                            {
                                throw new Exception("服务返回的在线状态数据超时无效");
                            }
                            //时间\机构号\操作员\产品\在线状态
                            var intProductId = 0;
                            var onlineBranchNo = softInfo[1];
                            var onlineOperId = softInfo[2];
                            // A non-numeric product field leaves intProductId at 0, which can
                            // never equal the request's product id, so the client is reported
                            // offline.
                            int.TryParse(softInfo[3], out intProductId);
                            // Online needs all four to hold: branch and operator match the request
                            // ignoring case, the product id matches, and the fifth field is
                            // exactly "Y" (case-sensitive).
                            result.Data.IsOnline = onlineBranchNo.Equals(dataReq.BranchNo, StringComparison.CurrentCultureIgnoreCase)
                                && onlineOperId.Equals(dataReq.OperId, StringComparison.CurrentCultureIgnoreCase)
                                && intProductId == dataReq.ProductId
                                && softInfo[4].Equals("Y");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The wrapper thrown by LicenseV2Request carries the real cause as InnerException,
                // which is why its message is appended after a comma.
                message = ex.Message;
                if (ex.InnerException != null) message += "," + ex.InnerException.Message;
                result.Message = message;
                return -1;
            }
            // Reaching here means no exception occurred, not that the client is online; that lives
            // in result.Code and result.Data.IsOnline.
            return 0;
        }


        /// <summary>
        /// 调用 许可服务 退出软件
        /// </summary>
        /// <param name="sysGuid"></param>
        /// <param name="operId"></param>
        /// <param name="branchNo"></param>
        /// <param name="flag">0 -> 不保存；1 -》 保存</param>
        /// <param name="dynamicKey">动态密钥</param>
        /// <param name="data"></param>
        /// <param name="result"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        internal int LogoutSoftV2(string sysGuid, string operId, string branchNo, int flag, string dynamicKey, string data, ref LockOperResult<LockLoginResultData> result, ref string message)
        {
            try
            {
                // Logout sends an empty Data field regardless of the data argument; the flag
                // argument is passed through as Flag.
                LicenseRequest dataReq = new LicenseRequest()
                {
                    RequId = LicenseRequestId.iRequestLogout,
                    ProductId = 67,
                    BranchNo = branchNo,
                    OperId = operId,
                    DbHost = LicenseHelperV2Common.DB_ADDR,
                    DbName = LicenseHelperV2Common.DB_NAME,
                    Flag = flag,
                    SysGuid = sysGuid,
                    Data = string.Empty
                };

                LicenseInit();
                // The result is created only after LicenseInit, inside the try, and starts with
                // the type's default Code rather than an explicit Failed.
                result = new LockOperResult<LockLoginResultData>();

                Response<DataContent> responseData = LicenseV2Request(dataReq);
                // Decrypts with the keyless DecryptResponse overload and performs no signature
                // check; the plain JSON then replaces the encrypted content in place.
                responseData.Data.Content = LicenseHelperV2Common.DecryptResponse(responseData.Data.Content);

                Response<string> dataRes = JsonConvert.DeserializeObject<Response<string>>(responseData.Data.Content);
                // A non-zero service code becomes an exception so that the service message ends up
                // in message and result.Message through the catch.
                if (dataRes.Code != 0) throw new Exception(dataRes.Message);

                result.Code = LockOperResultCode.Success;
                result.Message = dataRes.Message;
                message = dataRes.Message;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                if (ex.InnerException != null) message += "," + ex.InnerException.Message;
                result.Message = message;
                return -1;
            }

            return 0;
        }


        /// <summary>
        /// 调用 许可服务 在线列表
        /// </summary>
        /// <param name="message"></param>
        /// <param name="queryBranchNo">查询机构号，为空返回全部在线用户</param>
        /// <returns></returns>
        internal List<LicenseClient> OnlineListSoftV2(ref string message, string queryBranchNo = "", string queryOperId = "")
        {
            var result = new List<LicenseClient>();
            try
            {
                // The listing is requested under the fixed identity 0000/0000 with no SysGuid; the
                // filter travels in Data as "branch\toperator", and empty parts return all online
                // users per the summary.
                LicenseRequest dataReq = new LicenseRequest()
                {
                    RequId = LicenseRequestId.iRequestPrint,
                    ProductId = 67,
                    BranchNo = "0000",
                    OperId = "0000",
                    DbHost = LicenseHelperV2Common.DB_ADDR,
                    DbName = LicenseHelperV2Common.DB_NAME,
                    Flag = 0,
                    SysGuid = string.Empty,
                    Data = queryBranchNo.Trim() + "\t" + queryOperId.Trim()
                };
                LicenseInit();

                Response<DataContent> responseData = LicenseV2Request(dataReq);
                responseData.Data.Content = LicenseHelperV2Common.DecryptResponse(responseData.Data.Content);

                Response<string> dataRes = JsonConvert.DeserializeObject<Response<string>>(responseData.Data.Content);
                if (dataRes.Code != 0)
                {
                    throw new Exception(dataRes.Message);
                }
                if (dataRes.Code == 0)
                {
                    // Rows are separated by "\n" and fields by "\t"; empty entries are kept, so a
                    // trailing newline yields an empty row that the column check drops.
                    string[] rows = dataRes.Data.Split(new string[] { "\n" }, StringSplitOptions.None);
                    int j = 1;

                    foreach (string row in rows)
                    {
                        string[] columns = row.Split(new string[] { "\t" }, StringSplitOptions.None);
                        // Rows with fewer than 11 fields are skipped; columns 0 and 9 are read by
                        // nothing here, and 1-8 and 10 map to the client fields.
                        if (columns.Length >= 11)
                        {
                            LicenseClient licenseClient = new LicenseClient();
                            // No is a 1-based running number of accepted rows only, so skipped
                            // rows leave no gap: rows 1, short, 3 become No 1 and 2.
                            licenseClient.No = j.ToString();
                            licenseClient.BranchNo = columns[1];
                            licenseClient.OperId = columns[2];
                            licenseClient.WebOnline = columns[3].Equals("1");
                            licenseClient.PosOnline = columns[4].Equals("1");
                            // Both times default to DateTime.MinValue and are replaced only when
                            // the matching online flag is "1" and the text parses.
                            licenseClient.WebOnlineTime = DateTime.MinValue;
                            licenseClient.PosOnlineTime = DateTime.MinValue;
                            licenseClient.WebId = columns[7];
                            licenseClient.PosId = columns[8];
                            licenseClient.PosNo = columns[10];
                            try
                            {
                                // Parse failures are swallowed per field, so one bad timestamp
                                // leaves MinValue but does not drop the row.
                                if (columns[3].Equals("1")) licenseClient.WebOnlineTime = Convert.ToDateTime(columns[5]);
                            }
                            catch { }
                            try
                            {
                                if (columns[4].Equals("1")) licenseClient.PosOnlineTime = Convert.ToDateTime(columns[6]);
                            }
                            catch { }
                            j++;
                            result.Add(licenseClient);
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(dataRes.Message))
                    {
                        message = dataRes.Message;
                    }
                    else
                    {
                        message = "查询失败！";
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                if (ex.InnerException != null) message += "," + ex.InnerException.Message;
            }
            // On any exception the list built so far is returned together with the message, so an
            // empty list alone does not tell success from failure.
            return result;
        }


        /// <summary>
        /// 调用 许可服务 授权信息
        /// </summary>
        /// <param name="sysGuid"></param>
        /// <param name="operId"></param>
        /// <param name="branchNo"></param>
        /// <param name="flag">0 -> 不保存；1 -》 保存</param>
        /// <param name="dynamicKey">动态密钥</param>
        /// <param name="data"></param>
        /// <param name="result"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        internal int GrantInfoSoftV2(string sysGuid, string operId, string branchNo, int flag, string dynamicKey, string data, ref LockOperResult<LicenseInfoModel> result, ref string message)
        {
            try
            {
                // The result is prefilled inside the try with a failed code and an empty
                // LicenseInfoModel, so the fields below stay empty when verification fails.
                result = new LockOperResult<LicenseInfoModel>() { Code = LockOperResultCode.Failed, Data = new LicenseInfoModel(), Message = string.Empty };
                // Flag is sent as 0 whatever flag argument is given, and the data and dynamicKey
                // arguments are not read.
                LicenseRequest dataReq = new LicenseRequest()
                {
                    RequId = LicenseRequestId.iRequestGrantInfoV2,
                    ProductId = 67,
                    BranchNo = branchNo,
                    OperId = operId,
                    DbHost = LicenseHelperV2Common.DB_ADDR,
                    DbName = LicenseHelperV2Common.DB_NAME,
                    Flag = 0,
                    SysGuid = sysGuid,
                    Data = string.Empty
                };
                LicenseInit();

                Response<DataContent> responseData = LicenseV2Request(dataReq);
                string strContent = LicenseHelperV2Common.DecryptResponse(responseData.Data.Content);

                string verifyText = strContent + "\n" + dataReq.BranchNo + "\n" + dataReq.OperId + "\n" + dataReq.SysGuid + "\n4";
                // Uses the same content-plus-identity signed text as the online check; a mismatch
                // skips parsing but still reaches return 0 with result.Code Failed.
                if (SignatureTool.RSACheckContent(verifyText, responseData.Data.Sign, _pubKeyPem.ToString(), "GB2312", "SHA1", false))
                {
                    Response<string> dataRes = JsonConvert.DeserializeObject<Response<string>>(strContent);
                    result.Code = (LockOperResultCode)dataRes.Code;
                    result.Message = dataRes.Message;
                    // The reply data is split on "\r\n"; a reply using bare "\n" gives a single
                    // element and fails the 12-line test.
                    string[] res = Regex.Split(dataRes.Data, "\r\n", RegexOptions.IgnoreCase);
                    if (res.Length >= 12)
                    {
                        result.Data.LockNo = res[0];
                        result.Data.SeriesNum = res[1];
                        result.Data.Version = res[2];
                        result.Data.UserCount = res[3];
                        result.Data.UserName = res[4];
                        result.Data.Area = res[5];
                        result.Data.RegisteredDate = res[6];
                        result.Data.PurchaseDate = res[7];
                        result.Data.Agent = res[8];
                        result.Data.ShopCount = res[9];     //门店数量
                        // StateCode is derived from the same line as Version: "注册" gives 1, "试用"
                        // gives 2 and any other text gives 3.
                        if (res[2] == "注册") result.Data.StateCode = "1";
                        else if (res[2] == "试用") result.Data.StateCode = "2";
                        else result.Data.StateCode = "3";
                        if (res[10] == "正式锁") result.Data.LockState = "2";
                        else if (res[10] == "演示锁") result.Data.LockState = "1";
                        else result.Data.LockState = "3";
                    }
                }
                // 0 is returned whenever nothing threw, including a failed signature check or a
                // short reply; only exceptions give -1.
                return 0;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                if (ex.InnerException != null) message += "," + ex.InnerException.Message;
                result.Message = message;
            }

            return -1;
        }


        /// <summary>
        /// 调用 许可服务 强制退出软件
        /// </summary>
        /// <param name="sysGuid">被踢下线方的SysGuid</param>
        /// <param name="outOperId">被踢下线方的操作员号</param>
        /// <param name="outBranchNo">被踢下线方的机构号</param>
        /// <param name="flag">0 -> 不保存；1 -》 保存</param>
        /// <param name="dynamicKey">动态密钥</param>
        /// <param name="data"></param>
        /// <param name="result"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        internal bool ForceOutSoftV2(string sysGuid, string outOperId, string outBranchNo, int flag, string dynamicKey, string data, ref LockOperResult<LockLoginResultData> result, ref string message)
        {
            try
            {
                // The kick-out is issued under the fixed identity 0000/1001 with no SysGuid; the
                // target travels in Data as "branch\toperator\tflag", e.g. "0002\t1005\t0".
                LicenseRequest dataReq = new LicenseRequest()
                {
                    RequId = LicenseRequestId.iRequestForciblyOut,
                    ProductId = 67,
                    BranchNo = "0000",
                    OperId = "1001",
                    DbHost = LicenseHelperV2Common.DB_ADDR,
                    DbName = LicenseHelperV2Common.DB_NAME,
                    Flag = 0,
                    SysGuid = string.Empty,
                    Data = outBranchNo.Trim() + "\t" + outOperId.Trim() + "\t" + flag.ToString()
                };
                LicenseInit();

                Response<DataContent> responseData = LicenseV2Request(dataReq);
                responseData.Data.Content = LicenseHelperV2Common.DecryptResponse(responseData.Data.Content);

                Response<string> dataRes = JsonConvert.DeserializeObject<Response<string>>(responseData.Data.Content);
                // Only the service code decides the outcome; the reply is decrypted but not
                // signature-checked, and a failure returns false with the service message.
                if (dataRes.Code != 0)
                {
                    message = dataRes.Message;
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                if (ex.InnerException != null) message += "," + ex.InnerException.Message;
                // The result is never created in this method, so the catch writes into the
                // instance the caller supplied; callers pass an existing object.
                result.Message = message;
            }

            return false;
        }


        /// <summary>
        /// Fetches the service version over GET rather than the encrypted POST channel; the content
        /// is an AES-encrypted text and its signature, verified with a key embedded here rather
        /// than _pubKeyPem, and only sysGuid-like arguments are ignored.
        /// </summary>
        internal int LicenseVSoftV2(string sysGuid, string operId, string branchNo, int flag, string dynamicKey, string data, ref LockOperResult<LockLoginResultData> result, ref string message)
        {
            try
            {
                result = new LockOperResult<LockLoginResultData>() { Code = LockOperResultCode.Failed, Data = new LockLoginResultData(), Message = string.Empty };
                LicenseInit();
                // HttpGet throws on network errors, so the second call only covers a request that
                // succeeded but returned an empty body.
                string ret = HttpGet(_url_version);
                if (string.IsNullOrEmpty(ret))
                {
                    ret = HttpGet(_url_version);
                }

                if (!string.IsNullOrEmpty(ret))
                {
                    // The envelope's Content has the form "encrypted|signature"; a null Content is
                    // turned into an empty string so IndexOf does not throw.
                    Response<Default> requ = JsonConvert.DeserializeObject<Response<Default>>(ret);
                    ret = requ.Data.Content;
                    ret = ret ?? String.Empty;
                    int idx = ret.IndexOf("|");
                    // idx > 0 rejects both a missing separator (-1) and an empty encrypted part
                    // (0), leaving result Failed and returning 0.
                    if (idx > 0)
                    {
                        string data2 = ret.Substring(0, idx);
                        string sign = ret.Substring(idx + 1);
                        // This PEM key is separate from _pubKeyPem and is only used for the
                        // version signature below.
                        string pubKeyPem = "-----BEGIN PUBLIC KEY-----\r\n";
                        pubKeyPem += "MIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQCgLR4eVK87PdGPCMemyqFpnfZZ\r\n";
                        pubKeyPem += "eZGhw02RE08tX7Jyv5EBMy05rl9+7TowvK/lDFxyPgT238SPTrkySSuY+/8Mems1\r\n";
                        pubKeyPem += "QgEJ0zcpkjHsGxcMp8GlSi5IOBxQ9TWlF+0deJgiw4qtv6U6c0ryLAlp4FOyYKqq\r\n";
                        pubKeyPem += "sp8Mrtimnh9K4CafAwIDAQAB\r\n";
                        pubKeyPem += "-----END PUBLIC KEY-----\r\n";
                        // Decrypts the first part with AES using GB2312 and a fixed key and IV;
                        // the signature below is checked against this decrypted text, not the
                        // ciphertext.
                        data2 = SignatureTool.AESDecrypt(data2, "GB2312", "<AES_KEY>", "<AES_IV>");
                        RSACryptoServiceProvider rsaKey = new RSACryptoServiceProvider();
                        // Keeps the imported public key out of the Windows key container store, so
                        // nothing persists after this call.
                        rsaKey.PersistKeyInCsp = false;
                        rsaKey.LoadPublicKeyPEM(pubKeyPem);
                        SHA1CryptoServiceProvider objSha = new SHA1CryptoServiceProvider();
                        // Verifies an RSA SHA-1 signature over the GB2312 bytes of the decrypted
                        // text; the signature part is Base64, so bad Base64 throws into the catch.
                        if (rsaKey.VerifyData(Encoding.GetEncoding("GB2312").GetBytes(data2), objSha, Convert.FromBase64String(sign)))
                        {
                            string strNowTime, strSignTime;
                            DateTime dtime = DateTime.Now;
                            // Builds the oldest acceptable signing time, 30 minutes before now, in
                            // the same fixed-width format as the signed timestamp.
                            dtime = dtime.AddMinutes(-30);
                            strNowTime = dtime.ToString("yyyy-MM-dd HH:mm:ss");
                            var tmp = data2.Split('\t');
                            // A decrypted text without a tab has no timestamp; it returns 0 with
                            // result.Code still Failed.
                            if (tmp.Length < 2)
                            {
                                return 0;
                            }
                            strSignTime = tmp[1];
                            // Ordinal-style string comparison works because both strings share the
                            // fixed "yyyy-MM-dd HH:mm:ss" layout; at 10:00 the bound is 09:30:00,
                            // so a stamp of 09:45:00 passes and 09:15:00 fails; later stamps
                            // always pass.
                            if (strNowTime.CompareTo(strSignTime) <= 0)
                            {
                                result.Code = LockOperResultCode.Success;
                                result.Message = string.Empty;
                                result.Data.Content = tmp[0];
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                if (ex.InnerException != null) message += "," + ex.InnerException.Message;
                result.Message = message;
                return -1;
            }
            finally
            {
            }

            // 0 here covers both an accepted version and any rejected or unparsable reply; only
            // result.Code and result.Data.Content distinguish them.
            return 0;
        }


        /// <summary>
        /// 调用 许可服务 注册码
        /// </summary>
        /// <param name="sysGuid"> SysGuid </param>
        /// <param name="operId"></param>
        /// <param name="branchNo"></param>
        /// <param name="flag"> 0 -》 报错中心；1 -》不保存 </param>
        /// <param name="dynamicKey">动态密钥</param>
        /// <param name="data"></param>
        /// <param name="result"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        internal int RegisterSoftV2(string sysGuid, string operId, string branchNo, int flag, string dynamicKey, string data, ref LockOperResult<LockLoginResultData> result, ref string message)
        {
            // Only Code is prefilled, so Data and Message keep their type defaults until the
            // response arrives.
            result = new LockOperResult<LockLoginResultData>() { Code = LockOperResultCode.Failed };
            try
            {
                string regCode = data;
                // The registration code is trimmed and placed after a fixed "1\r\n" prefix; a null
                // data makes Trim throw, which the catch turns into -1.
                LicenseRequest dataReq = new LicenseRequest()
                {
                    RequId = LicenseRequestId.iRequestRegistered,
                    ProductId = 67,
                    BranchNo = branchNo,
                    OperId = operId,
                    DbHost = LicenseHelperV2Common.DB_ADDR,
                    DbName = LicenseHelperV2Common.DB_NAME,
                    Flag = 0,
                    SysGuid = sysGuid,
                    Data = "1\r\n" + regCode.Trim()
                };
                LicenseInit();

                Response<DataContent> responseData = LicenseV2Request(dataReq);
                // Takes the code and message from the outer envelope directly, without decrypting
                // or verifying the content.
                result.Code = (LockOperResultCode)responseData.Code;
                result.Message = responseData.Message;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                if (ex.InnerException != null) message += "," + ex.InnerException.Message;
                result.Message = message;
                return -1;
            }
            return 0;
        }


        /// <summary>
        /// 调用 许可服务 延期码
        /// </summary>
        /// <param name="sysGuid"></param>
        /// <param name="operId"></param>
        /// <param name="branchNo"></param>
        /// <param name="flag">0 -》 报错中心</param>
        /// <param name="dynamicKey">动态密钥</param>
        /// <param name="data"></param>
        /// <param name="result"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        internal int DelaySoftV2(string sysGuid, string operId, string branchNo, int flag, string dynamicKey, string data, ref LockOperResult<LockLoginResultData> result, ref string message)
        {
            result = new LockOperResult<LockLoginResultData>() { Code = LockOperResultCode.Failed };
            try
            {
                string delayCode = data;
                // Same pattern as registration but Data is just the trimmed delay code; Flag is
                // fixed at 0 and the flag argument is ignored.
                LicenseRequest dataReq = new LicenseRequest()
                {
                    RequId = LicenseRequestId.iRequestDelay,
                    ProductId = 67,
                    BranchNo = branchNo,
                    OperId = operId,
                    DbHost = LicenseHelperV2Common.DB_ADDR,
                    DbName = LicenseHelperV2Common.DB_NAME,
                    Flag = 0,
                    SysGuid = sysGuid,
                    Data = delayCode.Trim()
                };
                LicenseInit();

                Response<DataContent> responseData = LicenseV2Request(dataReq);
                result.Code = (LockOperResultCode)responseData.Code;
                result.Message = responseData.Message;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                if (ex.InnerException != null) message += "," + ex.InnerException.Message;
                result.Message = message;
                return -1;
            }

            return 0;
        }


        /// <summary>
        /// 调用 许可服务 检查功能权限
        /// </summary>
        /// <param name="sysGuid">被验证功能编号</param>
        /// <param name="operId">操作员号</param>
        /// <param name="branchNo">机构号</param>
        /// <param name="flag">0 -> 不保存；1 -》 保存</param>
        /// <param name="dynamicKey">动态密钥</param>
        /// <param name="data">返回值</param>
        /// <param name="result"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        internal int ValueAddedFunV2(string sysGuid, string operId, string branchNo, int flag, string dynamicKey, string data, ref LockOperResult<LockLoginResultData> result, ref string message)
        {
            // Prefilled as failed, so any early throw leaves a defined Code, Message and Version.
            result = new LockOperResult<LockLoginResultData>() { Code = LockOperResultCode.Failed, Message = string.Empty, Version = string.Empty };
            try
            {
                //功能编号
                string funId = sysGuid.Trim();
                string operatorId = operId.Trim();
                // sysGuid carries the function id here and is sent both trimmed in Data and
                // untrimmed as SysGuid; ProductId is left at its default, unlike the online and
                // grant calls.
                LicenseRequest dataReq = new LicenseRequest()
                {
                    RequId = LicenseRequestId.iRequestCheckFunValueV2,
                    BranchNo = branchNo,
                    OperId = operId,
                    DbHost = LicenseHelperV2Common.DB_ADDR,
                    DbName = LicenseHelperV2Common.DB_NAME,
                    Flag = flag,
                    SysGuid = sysGuid,
                    Data = funId + "\t" + operatorId
                };

                // Function id "24" switches to a different request id and sends "branch\toperator"
                // instead of "function\toperator".
                if (funId == "24")
                {
                    dataReq.RequId = LicenseRequestId.iRequestCheckFaceRecognitionV2;
                    dataReq.Data = branchNo + "\t" + operatorId;
                }
                LicenseInit();
                Response<DataContent> responseData = LicenseV2Request(dataReq);

                //验签
                string retContent = LicenseHelperV2Common.DecryptResponse(responseData.Data.Content);

                string verifyText = retContent + "\n" + dataReq.BranchNo + "\n" + dataReq.OperId + "\n" + dataReq.SysGuid + "\n4";
                // A signature mismatch here throws, so unlike the online and grant calls a bad
                // signature yields -1 with a message rather than a silent 0.
                if (SignatureTool.RSACheckContent(verifyText, responseData.Data.Sign, _pubKeyPem.ToString(), "GB2312", "SHA1", false))
                {
                    Response<string> dataRes = JsonConvert.DeserializeObject<Response<string>>(retContent);
                    string[] funcInfo = dataRes.Data.Split('\t');
                    DateTime retTime = DateTime.ParseExact(funcInfo[0], "yyyy-MM-dd HH:mm:ss", CultureInfo.CurrentCulture);
                    // The same 45-minute window as the online check applies; a stale timestamp
                    // throws and returns -1.
                    if (Math.Abs((DateTime.Now - retTime).TotalMinutes) > 45)
                    {
                        throw new Exception("服务返回的增值功能数据超时无效");
                    }

                    result.Code = LockOperResultCode.Success;
                    // Once verified, result.Code is Success for both outcomes; the return value 0
                    // means the second field is exactly "true" (case-sensitive), -1 means anything
                    // else.
                    return funcInfo[1].Equals("true") ? 0 : -1;
                }
                else
                {
                    // This exception is caught a few lines below, so it only sets message and
                    // result.Message before returning -1.
                    throw new Exception("许可服务返回的数据验签失败");
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                if (ex.InnerException != null) message += "," + ex.InnerException.Message;
                result.Message = message;
            }
            return -1;
        }


        /// <summary>
        /// 调用 许可服务 手机PosCode的校验方法
        /// </summary>
        /// <param name="lockno"></param>
        /// <param name="sysGuid"></param>
        /// <param name="operId"></param>
        /// <param name="branchNo"></param>
        /// <param name="flag"></param>
        /// <param name="dynamicKey">动态密钥</param>
        /// <param name="data"></param>
        /// <param name="result"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        internal int MobilePosCodeCheck(string lockno, string sysGuid, string operId, string branchNo, int flag, string dynamicKey, string data, ref LockOperResult<LockLoginResultData> result, ref string message)
        {
            // Collects step markers "#1" to "#10", plus error tags, that are appended to both
            // messages on the -1 path to show how far the check got.
            StringBuilder s = new StringBuilder();
            s.Append("#1");
            result = new LockOperResult<LockLoginResultData>() { Code = LockOperResultCode.Failed, Message = string.Empty, Data = new LockLoginResultData() { IsOnline = false, Content = string.Empty, Sign = string.Empty } };
            s.Append("#2");
            try
            {
                // Unlike the other requests this one also sends DbCheck from
                // LicenseHelperV2Common.GetDbCheckId(), and Data is the caller's data behind a
                // fixed "89\t" prefix.
                LicenseRequest dataReq = new LicenseRequest()
                {
                    ProductId = 67,
                    RequId = LicenseRequestId.iRequestMobilePosCode,
                    BranchNo = branchNo,
                    OperId = operId,
                    DbCheck = LicenseHelperV2Common.GetDbCheckId(),
                    DbHost = LicenseHelperV2Common.DB_ADDR,
                    DbName = LicenseHelperV2Common.DB_NAME,
                    Flag = flag,
                    SysGuid = sysGuid,
                    Data = "89\t" + data
                };
                s.Append("#3");
                LicenseInit();
                s.Append("#4");
                Response<DataContent> responseData = LicenseV2Request(dataReq);
                s.Append("#5");
                string retContent = LicenseHelperV2Common.DecryptResponse(responseData.Data.Content);
                s.Append("#6");
                string verifyText = retContent + "\n" + dataReq.BranchNo + "\n" + dataReq.OperId + "\n" + dataReq.SysGuid + "\n4";
                // A signature failure is recorded in message and result.Message without throwing,
                // then falls through to the trace append and -1.
                if (!SignatureTool.RSACheckContent(verifyText, responseData.Data.Sign, _pubKeyPem.ToString(), "GB2312", "SHA1", false))
                {
                    s.Append("#6 Error");
                    message = "许可服务返回数据验签失败";
                    result.Message = "许可服务返回数据验签失败";
                }
                else
                {
                    s.Append("#7");
                    Response<string> dataRes = JsonConvert.DeserializeObject<Response<string>>(retContent);
                    if (dataRes != null)
                    {
                        s.Append("#8");
                        string[] retData = dataRes.Data.Split('\t');
                        // Needs at least three tab fields: timestamp, lock number and a numeric
                        // value; fewer fields report the decrypted content as an error.
                        if (retData.Length >= 3)
                        {
                            s.Append("#9");
                            DateTime retTime = DateTime.ParseExact(retData[0], "yyyy-MM-dd HH:mm:ss", CultureInfo.CurrentCulture);
                            if (Math.Abs((DateTime.Now - retTime).TotalMinutes) > 45)
                            {
                                s.Append("#9 Error");
                                message = "许可服务返回数据的时间戳无效";
                                result.Message = "许可服务返回数据的时间戳无效";
                            }
                            else
                            {
                                s.Append("#10");
                                try
                                {
                                    s.Append(retData[1]);
                                    s.Append(",");
                                    s.Append(retData[2]);
                                    string retlockno = retData[1];
                                    // Lock numbers are compared ordinally and case-sensitively;
                                    // with data "<time>\tL001\t5" and lockno "L001" the method
                                    // returns 5, with lockno "L002" it returns 0.
                                    if (retlockno == lockno)
                                    {
                                        // A non-numeric third field makes int.Parse throw, which
                                        // the local catch turns into 0 instead of -1.
                                        return int.Parse(retData[2]);
                                    }
                                    else
                                    {
                                        return 0;//如果返回的不是相同的锁号 返回 0
                                    }
                                }
                                catch
                                {
                                    return 0;
                                }
                            }
                        }
                        else
                        {
                            s.Append("#8 Error");
                            message = "许可服务返回数据的异常,"+retContent;
                            result.Message = "许可服务返回数据的异常," + retContent;
                        }
                    }
                    else
                    {
                        s.Append("#7 Error");
                        message = "许可服务返回数据的异常," + retContent;
                        result.Message = "许可服务返回数据的异常," + retContent;
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                if (ex.InnerException != null) message += "," + ex.InnerException.Message;
                result.Message = message;
            }
            // Reached only on failure paths; the early returns above skip this, so successful
            // results carry no trace markers.
            result.Message += s.ToString();
            message = message + s.ToString();

            // -1 marks a failed check, while 0 and parsed values come only from a verified, fresh
            // reply, so callers can tell transport or signature failures apart from a lock
            // mismatch.
            return -1;
        }


        /// <summary>
        /// 调用 许可服务 密码解密
        /// </summary>
        /// <param name="sysGuid"></param>
        /// <param name="operId"></param>
        /// <param name="branchNo"></param>
        /// <param name="flag"></param>
        /// <param name="dynamicKey">动态密钥</param>
        /// <param name="data"></param>
        /// <param name="result"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        internal int PbDecryptString(string sysGuid, string operId, string branchNo, int flag, string dynamicKey, string data, ref LockOperResult<LockLoginResultData> result, ref string message)
        {
            // Starts failed with an empty Data so that Content stays empty unless both the
            // envelope and the inner reply report code 0.
            result = new LockOperResult<LockLoginResultData>() { Code = LockOperResultCode.Failed, Message = string.Empty, Data = new LockLoginResultData() };
            try
            {
                LicenseRequest dataReq = new LicenseRequest()
                {
                    RequId = LicenseRequestId.iRequestPbDecryptString,
                    BranchNo = branchNo,
                    OperId = operId,
                    DbHost = LicenseHelperV2Common.DB_ADDR,
                    DbName = LicenseHelperV2Common.DB_NAME,
                    Flag = flag,
                    SysGuid = sysGuid,
                    Data = data
                };
                LicenseInit();

                Response<DataContent> responseData = LicenseV2Request(dataReq);
                // The outer envelope code is checked before decryption, so a service-side
                // rejection never reaches DecryptResponse.
                if (responseData.Code != 0) throw new Exception(responseData.Message);

                // Decrypts with the keyless overload and performs no signature check; the
                // decrypted JSON replaces the envelope content in place.
                responseData.Data.Content = LicenseHelperV2Common.DecryptResponse(responseData.Data.Content);
                Response<string> dataRes = JsonConvert.DeserializeObject<Response<string>>(responseData.Data.Content);
                // DeserializeObject returns null for empty or "null" content, which is turned into
                // an explicit failure rather than a later null dereference.
                if (dataRes == null) throw new Exception("许可服务返回数据异常");
                if (dataRes.Code != 0) throw new Exception(responseData.Message);

                // Content receives the service's plain string unchanged; the transformation itself
                // happens on the service side.
                result.Data.Content = dataRes.Data;
                result.Code = LockOperResultCode.Success;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                if (ex.InnerException != null) message += "," + ex.InnerException.Message;
                result.Message = message;
                return -1;
            }

            return 0;
        }


        /// <summary>
        /// 使用许可服务的22算法进行加密,生成临时token
        /// </summary>
        /// <param name="sysGuid"></param>
        /// <param name="operId"></param>
        /// <param name="branchNo"></param>
        /// <param name="flag"></param>
        /// <param name="dynamicKey">动态密钥</param>
        /// <param name="data"></param>
        /// <param name="result"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        internal int EncryptString22(string sysGuid, string operId, string branchNo, int flag, string dynamicKey, string data, ref LockOperResult<LockLoginResultData> result, ref string message)
        {
            result = new LockOperResult<LockLoginResultData>() { Code = LockOperResultCode.Failed, Message = string.Empty, Data = new LockLoginResultData() };
            try
            {
                // Data is trimmed before sending, so leading or trailing whitespace in the token
                // source never reaches the service; a null data throws into the catch.
                LicenseRequest dataReq = new LicenseRequest()
                {
                    RequId = LicenseRequestId.iRequestEncryptString,
                    BranchNo = branchNo,
                    OperId = operId,
                    DbHost = LicenseHelperV2Common.DB_ADDR,
                    DbName = LicenseHelperV2Common.DB_NAME,
                    Flag = flag,
                    SysGuid = sysGuid,
                    Data = data.Trim()
                };
                LicenseInit();

                Response<DataContent> responseData = LicenseV2Request(dataReq);
                if (responseData.Code != 0) throw new Exception(responseData.Message);

                responseData.Data.Content = LicenseHelperV2Common.DecryptResponse(responseData.Data.Content);
                Response<string> dataRes = JsonConvert.DeserializeObject<Response<string>>(responseData.Data.Content);
                if (dataRes == null) throw new Exception("许可服务返回数据异常");
                if (dataRes.Code != 0) throw new Exception(responseData.Message);
                result.Data.Content = dataRes.Data;
                result.Code = LockOperResultCode.Success;
            }
            catch (Exception ex)
            {
                // Falls back to a fixed text when the exception message is null, so message is
                // never left null here.
                message = ex.Message ?? "请求许可服务失败";
                if (ex.InnerException != null) message += "," + ex.InnerException.Message;
                result.Message = message;
                return -1;
            }

            return 0;
        }


        /// <summary>
        /// 使用许可服务的22算法进行解密,验证临时token
        /// </summary>
        /// <param name="sysGuid"></param>
        /// <param name="operId"></param>
        /// <param name="branchNo"></param>
        /// <param name="flag"></param>
        /// <param name="dynamicKey">动态密钥</param>
        /// <param name="data"></param>
        /// <param name="result"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        internal int DecryptString22(string sysGuid, string operId, string branchNo, int flag, string dynamicKey, string data, ref LockOperResult<LockLoginResultData> result, ref string message)
        {
            result = new LockOperResult<LockLoginResultData>() { Code = LockOperResultCode.Failed, Message = string.Empty, Data = new LockLoginResultData() };
            try
            {
                LicenseRequest dataReq = new LicenseRequest()
                {
                    RequId = LicenseRequestId.iRequestDecryptString,
                    BranchNo = branchNo,
                    OperId = operId,
                    DbHost = LicenseHelperV2Common.DB_ADDR,
                    DbName = LicenseHelperV2Common.DB_NAME,
                    Flag = flag,
                    SysGuid = sysGuid,
                    Data = data.Trim()
                };
                LicenseInit();

                Response<DataContent> responseData = LicenseV2Request(dataReq);
                if (responseData.Code != 0) throw new Exception(responseData.Message);

                responseData.Data.Content = LicenseHelperV2Common.DecryptResponse(responseData.Data.Content);
                Response<string> dataRes = JsonConvert.DeserializeObject<Response<string>>(responseData.Data.Content);
                if (dataRes == null) throw new Exception("许可服务返回数据异常");
                if (dataRes.Code != 0) throw new Exception(responseData.Message);

                result.Data.Content = dataRes.Data;
                result.Code = LockOperResultCode.Success;
            }
            catch (Exception ex)
            {
                message = ex.Message ?? "请求许可服务失败";
                if (ex.InnerException != null) message += "," + ex.InnerException.Message;
                result.Message = message;
                return -1;
            }

            return 0;
        }


        /// <summary>
        /// 调用 许可服务 加签方法
        /// </summary>
        /// <param name="sysGuid"></param>
        /// <param name="operId"></param>
        /// <param name="branchNo"></param>
        /// <param name="flag"></param>
        /// <param name="dynamicKey">动态密钥</param>
        /// <param name="data"></param>
        /// <param name="result"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        internal int EncryptString(string sysGuid, string operId, string branchNo, int flag, string dynamicKey, string data, ref LockOperResult<LockLoginResultData> result, ref string message)
        {
            result = new LockOperResult<LockLoginResultData>() { Code = LockOperResultCode.Failed, Message = string.Empty, Data = new LockLoginResultData() };
            try
            {
                // Follows the same envelope-then-inner-code sequence as the token methods,
                // differing only in the request id sent.
                LicenseRequest dataReq = new LicenseRequest()
                {
                    RequId = LicenseRequestId.iRequestEncryptStr2020,
                    BranchNo = branchNo,
                    OperId = operId,
                    DbHost = LicenseHelperV2Common.DB_ADDR,
                    DbName = LicenseHelperV2Common.DB_NAME,
                    Flag = flag,
                    SysGuid = sysGuid,
                    Data = data.Trim()
                };
                LicenseInit();

                Response<DataContent> responseData = LicenseV2Request(dataReq);
                if (responseData.Code != 0) throw new Exception(responseData.Message);

                responseData.Data.Content = LicenseHelperV2Common.DecryptResponse(responseData.Data.Content);
                Response<string> dataRes = JsonConvert.DeserializeObject<Response<string>>(responseData.Data.Content);
                if (dataRes == null) throw new Exception("许可服务返回数据异常");
                if (dataRes.Code != 0) throw new Exception(responseData.Message);

                result.Data.Content = dataRes.Data;
                result.Code = LockOperResultCode.Success;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                if (ex.InnerException != null) message += "," + ex.InnerException.Message;
                result.Message = message;
                return -1;
            }

            return 0;
        }


        /// <summary>
        /// 调用 许可服务 解密方法
        /// </summary>
        /// <param name="sysGuid"></param>
        /// <param name="operId"></param>
        /// <param name="branchNo"></param>
        /// <param name="flag"></param>
        /// <param name="dynamicKey">动态密钥</param>
        /// <param name="data"></param>
        /// <param name="result"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        internal int DecryptString(string sysGuid, string operId, string branchNo, int flag, string dynamicKey, string data, ref LockOperResult<LockLoginResultData> result, ref string message)
        {
            result = new LockOperResult<LockLoginResultData>() { Code = LockOperResultCode.Failed, Message = string.Empty, Data = new LockLoginResultData() };
            try
            {
                // Mirror of EncryptString with the matching decryption request id; the decrypted
                // service reply lands in result.Data.Content.
                LicenseRequest dataReq = new LicenseRequest()
                {
                    RequId = LicenseRequestId.iRequestDecryptStr2020,
                    BranchNo = branchNo,
                    OperId = operId,
                    DbHost = LicenseHelperV2Common.DB_ADDR,
                    DbName = LicenseHelperV2Common.DB_NAME,
                    Flag = flag,
                    SysGuid = sysGuid,
                    Data = data.Trim()
                };
                LicenseInit();

                Response<DataContent> responseData = LicenseV2Request(dataReq);
                if (responseData.Code != 0) throw new Exception(responseData.Message);

                responseData.Data.Content = LicenseHelperV2Common.DecryptResponse(responseData.Data.Content);
                Response<string> dataRes = JsonConvert.DeserializeObject<Response<string>>(responseData.Data.Content);
                if (dataRes == null) throw new Exception("许可服务返回数据异常");
                if (dataRes.Code != 0) throw new Exception(responseData.Message);

                result.Data.Content = dataRes.Data;
                result.Code = LockOperResultCode.Success;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                if (ex.InnerException != null) message += "," + ex.InnerException.Message;
                result.Message = message;
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// 调用 许可服务 批量解密接口
        /// </summary>
        /// <param name="sysGuid"></param>
        /// <param name="operId"></param>
        /// <param name="branchNo"></param>
        /// <param name="flag"></param>
        /// <param name="dynamicKey">动态密钥</param>
        /// <param name="data"></param>
        /// <param name="result"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        internal int BatchDecryptStr(string sysGuid, string operId, string branchNo, int flag, string dynamicKey, string data, ref LockOperResult<LockLoginResultData> result, ref string message)
        {
            result = new LockOperResult<LockLoginResultData>() { Code = LockOperResultCode.Failed, Message = string.Empty, Data = new LockLoginResultData() };
            try
            {
                // BranchNo is trimmed here, unlike the single-value methods, while operId and
                // sysGuid are sent untouched.
                LicenseRequest dataReq = new LicenseRequest()
                {
                    RequId = LicenseRequestId.iRequestDecryptBatchAmt,
                    BranchNo = branchNo.Trim(),
                    OperId = operId,
                    DbHost = LicenseHelperV2Common.DB_ADDR,
                    DbName = LicenseHelperV2Common.DB_NAME,
                    Flag = flag,
                    SysGuid = sysGuid,
                    Data = data.Trim(),
                };
                LicenseInit();

                Response<DataContent> responseData = LicenseV2Request(dataReq);
                if (responseData.Code != 0) throw new Exception(responseData.Message);

                responseData.Data.Content = LicenseHelperV2Common.DecryptResponse(responseData.Data.Content);
                Response<string> dataRes = JsonConvert.DeserializeObject<Response<string>>(responseData.Data.Content);
                if (dataRes == null) throw new Exception("许可服务返回数据异常");
                if (dataRes.Code != 0) throw new Exception(responseData.Message);

                result.Data.Content = dataRes.Data;
                result.Code = LockOperResultCode.Success;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                if (ex.InnerException != null) message += "," + ex.InnerException.Message;
                result.Message = message;
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// 调用 许可服务 批量加密接口
        /// </summary>
        /// <param name="sysGuid"></param>
        /// <param name="operId"></param>
        /// <param name="branchNo"></param>
        /// <param name="flag"></param>
        /// <param name="tradeV">交易版本号</param>
        /// <param name="dynamicKey">动态密钥</param>
        /// <param name="data"></param>
        /// <param name="result"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        internal int LicenseBatchEncryptStr(string sysGuid, string operId, string branchNo, int flag, string tradeV, string dynamicKey, string data, ref LockOperResult<LockLoginResultData> result, ref string message)
        {
            // tradeV and dynamicKey are accepted but not read by this method.
            result = new LockOperResult<LockLoginResultData>() { Code = LockOperResultCode.Failed, Message = string.Empty, Data = new LockLoginResultData() };
            try
            {
                // Both branch and operator are trimmed and a null sysGuid becomes an empty string,
                // so only a null branchNo, operId or data can fail before the request.
                LicenseRequest dataReq = new LicenseRequest()
                {
                    RequId = LicenseRequestId.iRequestEncryptBatchAmt,
                    BranchNo = branchNo.Trim(),
                    OperId = operId.Trim(),
                    DbHost = LicenseHelperV2Common.DB_ADDR,
                    DbName = LicenseHelperV2Common.DB_NAME,
                    Flag = flag,
                    SysGuid = sysGuid ?? string.Empty,
                    Data = data.Trim(),
                };
                LicenseInit();

                Response<DataContent> responseData = LicenseV2Request(dataReq);
                // Uses ApplicationException for the envelope failure; the catch treats it like any
                // other exception.
                if (responseData.Code != 0) throw new ApplicationException(responseData.Message);

                responseData.Data.Content = LicenseHelperV2Common.DecryptResponse(responseData.Data.Content);
                Response<string> dataRes = JsonConvert.DeserializeObject<Response<string>>(responseData.Data.Content);
                if (dataRes == null) throw new Exception("许可服务返回数据异常");
                // Unlike the other crypto methods, an inner failure here reports the inner reply's
                // own message rather than the envelope message.
                if (dataRes.Code != 0) throw new Exception(dataRes.Message);

                result.Data.Content = dataRes.Data;
                result.Code = LockOperResultCode.Success;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                if (ex.InnerException != null) message += "," + ex.InnerException.Message;
                result.Message = message;
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// 检查软件是否需要更新
        /// </summary>
        /// <param name="message">异常错误信息</param>
        /// <returns>true -》需要更新  false -》不需更新</returns>
        internal bool IsLicenseVersionLower(ref string message)
        {
            try
            {
                // Starts null and is assigned by LicenseVSoftV2, which always creates it before
                // any throwable step.
                LockOperResult<LockLoginResultData> result = null;
                string strData = string.Empty;
                // The identity and key arguments are filled with fresh GUIDs because
                // LicenseVSoftV2 does not read them.
                if (this.LicenseVSoftV2(Guid.NewGuid().ToString("N"), "0000", "0000", 0, Guid.NewGuid().ToString("N"), Guid.NewGuid().ToString("N"), ref result, ref message) == 0)
                {
                    if (result != null && result.Code == LockOperResultCode.Success)
                    {
                        strData = result.Data.Content;
                    }
                }
                // No version from the service, whether from a network error, a bad signature or a
                // stale timestamp, is treated as no update needed.
                if (string.IsNullOrEmpty(strData)) return false;
                if (this.CompareVersion("1.0.3.60", strData))
                    return true;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return false;
            }

            return false;
        }

        /// <summary>
        /// 版本比较 
        /// </summary>
        /// <param name="v1">最新版本</param>
        /// <param name="v2">当前版本</param>
        /// <returns></returns>
        private bool CompareVersion(string v1, string v2)
        {
            // Both versions are split on "."; only a four-part v1 is compared, and parts beyond
            // the fourth in v2 are ignored.
            string[] vr1 = v1.Split('.');
            string[] vr2 = v2.Split('.');
            if (vr1.Length == 4)
            {
                // A v2 with fewer than four parts counts as lower, so "1.0.3" makes the method
                // return true without comparing.
                if (vr2.Length < 4) return true;

                bool ret = false;
                for (int i = 0; i < 4; i++)
                {
                    if (this.IntParse(vr1[i]) > this.IntParse(vr2[i]))
                    {
                        ret = true;
                        break;
                    }
                    else if (this.IntParse(vr1[i]) < this.IntParse(vr2[i]))
                    {
                        break;
                    }
                }

                return ret;
            }
            // Any v1 without exactly four parts yields false.
            return false;
        }

        /// <summary>
        /// Non-numeric, null, empty or out-of-range text parses to 0, so "1.0.x.5" compares as
        /// 1.0.0.5.
        /// </summary>
        private int IntParse(string str)
        {
            int ret = 0;

            int.TryParse(str, out ret);

            return ret;
        }
        #endregion

        /// <summary>
        /// Builds both URLs from LicenseHelperV2Common.DB_HOST on the first call only, so a host
        /// change after that is not picked up by this instance.
        /// </summary>
        public void LicenseInit()
        {
                // Both URLs are set together, so testing _url alone is enough to know _url_version
                // is ready.
                if (string.IsNullOrEmpty(_url))
                {
                    _url = "http://" + LicenseHelperV2Common.DB_HOST + ":15150/check/lsv4";
                    _url_version = "http://" + LicenseHelperV2Common.DB_HOST + ":15150/Version";
                }

                // The key is kept as bare Base64 without PEM header lines, in the form passed to
                // RSACheckContent by the signed-reply methods.
                if (_pubKeyPem == null)
                {
                    _pubKeyPem = new StringBuilder();
                    _pubKeyPem.Append("MIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQDfQAa/oZekBwCjjUMtx8EP/Xrx");
                    _pubKeyPem.Append("17EV5hfc4MooWa7v+TFGf12qhAJxA+CAZ9eHXXqpUSHdiveB2o+mBm3LI1sVPVBN");
                    _pubKeyPem.Append("R7rXs5eBbtUwORg+c4mpLh6CsQ0c9c33I7kp+5g7PxbzbyrhWbyDn82WY4Uhc+8R");
                    _pubKeyPem.Append("vj8ph7DJl7FJQz5MHQIDAQAB");
                }
        }
        /// <summary>
        /// Serializes the request, encrypts the JSON, posts it and parses the reply envelope; any
        /// failure is rethrown wrapped with the host name and the cause as InnerException.
        /// </summary>
        public Response<DataContent> LicenseV2Request(LicenseRequest dataReq)
        {
            try
            {
                //1.序列化请求对象
                string postJson = Newtonsoft.Json.JsonConvert.SerializeObject(dataReq);
                // The request JSON is encrypted as a whole before being wrapped in the outer
                // envelope by HttpPost.
                postJson = LicenseHelperV2Common.EncryptRequest(postJson);
                string resJson = HttpPost(postJson);
                // A null or "null" reply deserializes to null without throwing, so callers then
                // fail on responseData.Data inside their own catch.
                Response<DataContent> responseData = Newtonsoft.Json.JsonConvert.DeserializeObject<Response<DataContent>>(resJson);
                return responseData;
            }
            catch (Exception ex)
            {
                // The host name in the message lets callers show which service failed, while the
                // appended inner message gives the cause.
                throw new Exception("请求许可服务[" + LicenseHelperV2Common.DB_HOST + "]异常", ex);
            }
        }

        /// <summary>
        /// Wraps the encrypted payload as Content of a Request envelope with version "1.0.0" and
        /// posts it to _url.
        /// </summary>
        private string HttpPost(string str)
        {
            Request<Default> req = new Request<Default>()
            {
                Version = "1.0.0",
                Data = new Default()
                {
                    Content = str
                }
            };
            string jsonStr = JsonConvert.SerializeObject(req);
            try
            {
                // Any exception from the first post triggers exactly one more attempt; if that
                // also fails, its exception propagates to LicenseV2Request.
                return LicenseHelperV2Common.Post(_url, jsonStr);
            }
            catch
            {
                //  重试1次
                return LicenseHelperV2Common.Post(_url, jsonStr);
            }
        }

        /// <summary>
        /// Plain GET with an 8-second timeout that returns the body decoded as UTF-8; failures
        /// abort the request and rethrow.
        /// </summary>
        private string HttpGet(string url)
        {
            HttpWebRequest request = null;
            try
            {
                request = WebRequest.Create(url) as HttpWebRequest;
                request.Method = "GET";
                request.Timeout = 8000;
                request.ContentLength = 0;
                // NoCacheNoStore forces a fresh response, so the version check never reads a
                // cached signed string.
                request.CachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
                // The using blocks dispose the response, stream and reader even when ReadToEnd
                // throws.
                using (WebResponse response = request.GetResponse())
                {
                    using (Stream streamOut = response.GetResponseStream())
                    {
                        using (var reader = new StreamReader(streamOut, System.Text.Encoding.UTF8))
                        {
                            return reader.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // request is null only if WebRequest.Create failed, so Abort is skipped in that
                // case.
                if (request != null)
                {
                    request.Abort();
                }
                throw ex;
            }
        }
    }
}
