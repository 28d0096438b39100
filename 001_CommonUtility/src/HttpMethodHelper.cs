/*
 * Sends a POST with a UTF-8 JSON body to BaseUrl joined with a resource path, and returns the
 * status code and the body text. HTTP error statuses still return their body through the
 * WebException branch. Failures with no response, such as timeouts or name lookup errors, give an
 * empty HttpResult whose StatusCode is 0 and whose Content is null. BearerHeader is read on every
 * call, so setting it after login affects all later requests.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace CommonUtility
{
    /// <summary>
    /// HTTP 请求结果
    /// </summary>
    public class HttpResult
    {
        public HttpStatusCode StatusCode { get; set; }

        public string Content { get; set; }
    }

    /// <summary>
    /// HTTP 请求：以 JSON 体 POST 到 BaseUrl + 路径
    /// </summary>
    public class HttpMethodHelper
    {
        public HttpMethodHelper()
        {
        }

        public HttpMethodHelper(string baseUrl, string md5Key, int maxRetry)
        {
            BaseUrl = baseUrl;
            Md5Key = md5Key;
            MaxRetry = maxRetry;
        }

        public string BaseUrl { get; set; }

        /// <summary>
        /// 服务器签名密钥（签名方式由服务器约定，此处不使用）
        /// </summary>
        public string Md5Key { get; set; }

        /// <summary>
        /// 登录后得到的令牌，非空时以 Authorization: Bearer 发送
        /// </summary>
        public string BearerHeader { get; set; }

        /// <summary>
        /// 失败后的重试次数（不含第一次）
        /// </summary>
        public int MaxRetry { get; set; }

        /// <summary>
        /// POST JSON 体；超时、连接失败等返回状态码 0，不抛异常
        /// </summary>
        public HttpResult Execute(string resource, int timeoutMs, string jsonBody)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(BaseUrl + resource);
                request.Method = "POST";
                request.ContentType = "application/json; charset=utf-8";
                // The same limit covers obtaining the connection and response (Timeout) and each
                // read or write on the streams (ReadWriteTimeout).
                request.Timeout = timeoutMs;
                request.ReadWriteTimeout = timeoutMs;
                if (!string.IsNullOrEmpty(BearerHeader))
                    request.Headers[HttpRequestHeader.Authorization] = "Bearer " + BearerHeader;
                // A null body is sent as an empty body rather than failing.
                byte[] body = Encoding.UTF8.GetBytes(jsonBody ?? string.Empty);
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    return ReadResult(response);
                }
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse)
            {
                using (HttpWebResponse response = (HttpWebResponse)ex.Response)
                {
                    return ReadResult(response);
                }
            }
            catch (Exception)
            {
                return new HttpResult();
            }
        }

        private static HttpResult ReadResult(HttpWebResponse response)
        {
            // The body is decoded as UTF-8, whatever charset the server declares.
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return new HttpResult { StatusCode = response.StatusCode, Content = reader.ReadToEnd() };
            }
        }
    }
}
