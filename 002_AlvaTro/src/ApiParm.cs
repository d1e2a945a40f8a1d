/*
 * Holds a request URL and its body text as one read-only object. HttpHandlerAsync.postApi builds
 * it so that both values can travel together through the single state argument of
 * ThreadPool.QueueUserWorkItem.
 */
using System;

namespace AlvaTro
{
    /**
     * api参数类
     */
    public class ApiParm
    {
        /**
         * 接口地址
         */
        private String m_Url;
        /**
        * 参数
        */
        private String m_Parm;

        /**
         * 请求类型
         */
        private MessageType messageType;

        /**
        * ctor 构造函数
        */
        public ApiParm(String url, String parmData)
        {
            // Neither value is checked here. A null URL surfaces later as an ArgumentNullException
            // inside HttpClient, and a null body means no body is sent.
            m_Url = url;
            m_Parm = parmData;
        }

        /**
         * url 只读
         */
        public string Url
        {
            get
            {
                return m_Url;
            }
        }
        /**
         * 参数 只读
         */
        public string Parm
        {
            get
            {
                return m_Parm;
            }
        }

        public MessageType MessageType { get => messageType; }
    }
}
