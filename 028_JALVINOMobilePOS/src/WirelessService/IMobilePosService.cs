/*
 * Defines a WCF web contract that serves images by resolution and name, an APK by file name, a
 * test endpoint, and a generic call that passes the URL's class and action names along with the
 * raw request body.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.IO;

namespace JALVINO.MobilePOS.WirelessService
{
    [ServiceContract]
    public interface IMobilePosService
    {
        [OperationContract]
        [WebGet(UriTemplate = "img/{resolution}/{name}")]
        Stream GetImage(string resolution, string name);

        [OperationContract]
        [WebGet(UriTemplate = "img/{resolution}/{md5}/{name}")]
        Stream GetImage2(string resolution, string md5, string name);

        [OperationContract]
        [WebGet]
        Stream GetApk(string fileName);

        /// <summary>
        /// Method "*" lets this route accept any HTTP verb.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "api/{className}/{actionName}", Method = "*")]
        Stream WebCall(Stream inputStream, string className, string actionName);

        [OperationContract]
        [WebInvoke(UriTemplate = "test", Method = "*", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        Stream Test();
    }
}
