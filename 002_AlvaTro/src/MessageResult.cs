/*
 * Defines the reply body. It carries an id, a result string, a message type and an untyped data
 * payload, which ToObject and ToList convert later by reparsing it through JsonManage.
 */
using System;
using System.Collections.Generic;

namespace AlvaTro
{
    /**
     * 响应消息体
     */
    public class MessageResult
    {
        public MessageResult() { }

        public MessageResult(MessageType messageType)
        {
          
            // Unlike MessageRequest, this holds the enum itself. Newtonsoft reads an enum from
            // either its name string or its number.
            this.messageType = messageType;
            msgId = Guid.NewGuid().ToString();
        }
        /**
         * 消息id
         */

        public string msgId;
        /**
         * 结果
         */

        public string result;

        /**
         * 消息体
         */
        public object data;

        public MessageType messageType;


        public T ToObject<T>()
        {
            // After deserialization, data is a JToken, so it is converted by reparsing its JSON
            // text as T.
            return JsonManage.JsonToObject<T>(data);
        }

        public List<T> ToList<T>()
        {
            // This expects data to hold a JSON array, for example [1,2] read as List<int>.
            return JsonManage.JsonToObject<List<T>>(data);
        }
    }
}
