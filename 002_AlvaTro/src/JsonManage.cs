/*
 * Converts objects to and from JSON with Newtonsoft.Json. The overload that takes an object
 * re-serializes through ToString, which lets MessageResult turn its loosely typed data field into
 * a concrete type.
 */
using System;
using Newtonsoft.Json;
using System.Windows.Forms;


namespace AlvaTro
{
    /**
 * json处理类
 * 业务层：转换成DataTable
 * 数据层：转换成泛型领域对象
 */
    public class JsonManage
    {


        /**
         * 将领域对象转换成json字符串
         * 上传，写入文件
         * obj 输入对象
         */
        public static string objectToJson(Object obj)
        {
           return  JsonConvert.SerializeObject(obj);
        }

        /**
         * json字符串转换为领域对象
         * obj 输入对象，json文本
         * 泛型类型
         */
        public static T JsonToObject<T>(Object obj)
        {

            // When obj came from deserializing into object, it is a JToken, and its ToString
            // yields JSON text that can be parsed again as T. A null obj throws here.
            return JsonConvert.DeserializeObject<T>(obj.ToString());
      
 
        }
        /**
        * json字符串转换为领域对象
        * obj 输入对象，json文本
        * 泛型类型
        */
        public static T JsonToObject<T>(string obj)
        {

            return JsonConvert.DeserializeObject<T>(obj);


        }

        public static object JsonToObject(string obj)
        {

            // With no target type, Newtonsoft returns a JObject, JArray or JValue tree rather than
            // a domain object.
            return JsonConvert.DeserializeObject(obj);


        }
    }
}
