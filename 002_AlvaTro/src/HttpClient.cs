/*
 * Sends POST requests with a JSON content type and returns the reply body as text.
 * CreatePostHttpResponse builds the request, writes the optional body and returns the response,
 * including responses with an error status. Post reads that response as UTF-8 and reports failure
 * as a string that starts with "-66" rather than by throwing. HttpHandlerAsync depends on that
 * prefix to tell errors from results.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace AlvaTro
{
    /// <summary>
    ///HttpClient 的摘要说明
    /// </summary>
    public class HttpClient
    {
        private static string remoteErr = "{\"data\":\"远程服务器错误\",\"result\":\"-66\"}";


        public static string Post(string url)
        {
           // The null parameters mean no request body is written.
           return  Post(url, null);
        }
        public static string Post(string url, string parameters)
        {
            try
            {
                HttpWebResponse webResponse = CreatePostHttpResponse(url, parameters, Encoding.UTF8);
                // ContentLength is -1 when the header is absent (a chunked reply), so such replies
                // are read too; empty bodies and a null response return the bare "-66". The
                // response is closed either way, so its connection goes back to the pool.
                if (webResponse != null && webResponse.ContentLength != 0)
                {
                    using (Stream stream = webResponse.GetResponseStream())
                    using (StreamReader reader = new StreamReader(stream, Encoding.GetEncoding("utf-8")))
                    {
                        string responseData = reader.ReadToEnd();
                        // An empty body falls through to the bare "-66" result.
                        if (responseData.Length > 0)
                            return responseData;
                    }
                }
                webResponse?.Close();
                return "-66";

            }
            catch (Exception e)
            {

                // The exception text is appended after the "-66" prefix, so callers that check
                // StartsWith("-66") still treat this as an error.
                return "-66" + e.Message;
            }

        }


        /// <summary>
        /// Returns null only when a WebException carries no response, such as a connection failure
        /// or timeout. Error statuses like 4xx or 5xx return their response as usual.
        /// </summary>
        public static HttpWebResponse CreatePostHttpResponse(string url, string parameters, Encoding requestEncoding)
        {
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentNullException("url");
            }
            if (requestEncoding == null)
            {
                throw new ArgumentNullException("requestEncoding");
            }

            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            request.Method = "POST";
            request.ContentType = "application/json";
            request.Headers.Add("Accept-Language", "zh-CN");
            request.Headers.Add("Accept-Encoding", "gzip, deflate");
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            request.Accept = "*/*";
            // The timeout is in milliseconds, so this is five minutes.
            request.Timeout = 300000;
            // With write buffering off, ContentLength must be set before GetRequestStream is
            // called, which is why it is assigned first below.
            request.AllowWriteStreamBuffering = false;
            request.KeepAlive = true;
            // An empty string still takes this path and sends ContentLength 0 with no bytes.
            if (!(parameters == null))
            {

                byte[] data = requestEncoding.GetBytes(parameters);
                request.ContentLength = data.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }

            HttpWebResponse response;

            try
            {
                response = request.GetResponse() as HttpWebResponse;
            }
            catch (WebException ex)
            {
                // A server error reply is handed back like a success, so Post returns its body
                // text instead of "-66".
                response = ex.Response as HttpWebResponse;

            }
            return response;
        }



    }
}
