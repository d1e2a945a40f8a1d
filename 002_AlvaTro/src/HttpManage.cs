using System;
using System.IO;
using System.Net;
using System.Text;

namespace AlvaTro
{
    /// <summary>
    /// HTTP GET helper used by HttpCommonAsync.
    /// </summary>
    public class HttpManage
    {
        /// <summary>
        /// GETs url and returns the reply body as UTF-8 text. Any failure (an empty url, no
        /// reply, an error status) throws, and HttpCommonAsync turns it into ApiErrEvent.
        /// </summary>
        public static string GetHttpApi(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentNullException("url");
            }
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            request.Method = "GET";
            request.Accept = "*/*";
            request.Timeout = 300000;
            using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
            using (Stream stream = response.GetResponseStream())
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
