/*
 * Wraps an API reply string in a read-only Result property. The value can be set only once,
 * through the constructor.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AlvaTro
{
    /**
     * API结果自定义事件,实现界面解耦
     */
    public class ApiResultEventArgs
    {
        /**
         * api返回值
         */
        private string m_Result;
        /**
         * api返回值 只读
         */
        public string Result
        {
            get
            {

                return m_Result;
            }
        }
        /**
         * api返回值 构造函数
         */
        public ApiResultEventArgs(string result)
        {
            m_Result = result;
        }


    }


}
