using Newtonsoft.Json;
using System.Net;
using System.Text;

namespace Evvavex.Core.BusinessLogic
{
    public enum HttpMethod
    {
        POST
    }

    /// <summary>
    /// Calls the campaign server whose address is Utility.ApiBase.
    /// </summary>
    public class ApiClient
    {
        /// <summary>
        /// Sends postObject as a JSON body to ApiBase + relativeUrl and returns the reply's body.
        /// A failed request throws; the callers catch and log it.
        /// </summary>
        public static string ApiCall(string relativeUrl, HttpMethod method, object postObject)
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                return client.UploadString(Utility.ApiBase + relativeUrl, method.ToString(), JsonConvert.SerializeObject(postObject));
            }
        }
    }
}
