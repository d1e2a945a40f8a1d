/*
 * Runs HttpManage.GetHttpApi for a URL on a thread-pool thread. It raises ApiResultEvent with the
 * reply, or ApiErrEvent with the exception message. Both events fire on the pool thread, so
 * handlers that touch Windows Forms controls must marshal back to the UI thread.
 */
using System;
using System.Threading;

namespace AlvaTro
{
    /**
    * http方式发送请求，异步方式
    */
    public class HttpCommonAsync
    {
       public event Action<string> ApiResultEvent;
       public event Action<string> ApiErrEvent;

        

        public void getApi(string url)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadProcSafe), url);
        }

        private void ThreadProcSafe(object state)
        {

            try
            {
                // The state object is the URL string queued by getApi.
                string apiResult = HttpManage.GetHttpApi(state.ToString());

                if (ApiResultEvent != null)
                {
                    ApiResultEvent(apiResult);
                }
            }
            catch (Exception e)
            {
                // Any exception, including one thrown by an ApiResultEvent handler, ends up here
                // and is reported only as its message.
                if (ApiErrEvent != null)
                {
                    ApiErrEvent(e.Message);
                }
            }

        }



    }
}
