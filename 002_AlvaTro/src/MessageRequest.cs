/*
 * Defines the outgoing request envelope and the wrapper for a reply. The reply wrapper exposes its
 * MessageResult under the JSON name welletra. The typed constructors stamp each request with a new
 * GUID and store the operation as the enum's name string, and data carries any payload object.
 */
using System;

namespace AlvaTro
{
    /**
     * 请求消息体
     */
    public class MessageRequest
    {
        /// <summary>
        /// Leaves every field null. token is never set by any constructor, so the caller must
        /// assign it.
        /// </summary>
        public MessageRequest() { }
        /**
         * 构建消息头
         */
        public MessageRequest(MessageType messageType)
        {
            // Stores the enum member's name, so the request serializes it as text rather than as a
            // number.
            this.messageType = messageType.ToString();
            // A new GUID is generated per request, so two requests built from the same inputs
            // still get distinct ids.
            msgId = Guid.NewGuid().ToString();
        }
        /**
        * 构建消息头,消息体
        */
        public MessageRequest(MessageType messageType,Object _data)
        {
            this.messageType = messageType.ToString();
            msgId = Guid.NewGuid().ToString();
            this.data = _data;
        }

        /**
         * 消息id
         */

        public string msgId;
        /**
         * 令牌
         */

        public string token;

        /**
         * 操作请求类型
         */
        public string messageType;

        /**
         * 消息体
         */
        public Object data;

    }



    /**
        * 响应消息包装
        */
    public class welletraResult
    {
        /// <summary>
        /// A parameterless constructor, left for the JSON deserializer.
        /// </summary>
        public welletraResult() { }
        /// <summary>
        /// The reply body is read from the JSON property named welletra.
        /// </summary>
        public MessageResult welletra;

    }
}
