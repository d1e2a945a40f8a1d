/*
 * Posts a body to a URL on a thread-pool thread. postApi wraps both values in an ApiParm, and
 * getApi queues that object. The worker calls HttpClient.Post and routes the returned text by its
 * "-66" prefix. Events are raised on the pool thread.
 */
using System;
using System.Threading;

namespace AlvaTro
{
    /**
    * http方式发送请求，异步方式
    */
    public class HttpHandlerAsync
    {
        

        public event Action<string> ApiResultEvent;
        public event Action<string> ApiRemoteErrEvent;

        public void postApi(string url, string parmData)
        {
            ApiParm parm = new ApiParm(url, parmData);
            getApi(parm);
        }

        public void getApi(ApiParm parm)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadProcSafe), parm);
        }

        private void ThreadProcSafe(object state)
        {
            string str = ((ApiParm)state).Parm;
            string url = ((ApiParm)state).Url;
            string apiResult = HttpClient.Post(url, str);
            // Post marks failures with a "-66" prefix. For that reason, a genuine reply whose text
            // starts with "-66" would also go to ApiRemoteErrEvent.
            if (!apiResult.StartsWith("-66"))
            {
                if (ApiResultEvent != null)
                {
                    ApiResultEvent(apiResult);

                }
            }
            else
            {

                if (ApiRemoteErrEvent != null)
                {
                    ApiRemoteErrEvent(apiResult);
                }
            }

        }



    }
}
