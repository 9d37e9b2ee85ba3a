/*
 * ZData wraps a JObject and exposes its properties as dynamic members. Reads turn nested objects
 * into ZData, arrays into object[] and leaves into plain values. Writes store a ZData by its
 * JObject and other values as JSON tokens. ZJson parses and serializes, treating ZData specially
 * so its JObject is used directly, and ToBytes writes BSON.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Linq;
using UnityEngine;
using System.Dynamic;
using ElsaFen.Datable;

namespace ElsaFen
{
    /// <summary>
    /// ZData 类似json的字典对象
    /// </summary>
    public sealed class ZData : DynamicObject, IDatable, IDisposable
    {
        /// <summary>
        /// 字典数据
        /// </summary>
        internal readonly JObject data;

        public ZData() : this(new JObject())
        {
        }

        internal ZData(JObject data)
        {
            // The JObject is stored as given, not copied, so changes made through either reference
            // are seen by both.
            this.data = data;
        }

        public string name => string.Empty;

        /// <summary>
        /// 读取字段：对象为 ZData，数组为 object[]，没有的字段为 null
        /// </summary>
        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            // A missing property gives null. Returning true means reading any member name never
            // fails to bind.
            result = ToValue(data[binder.Name]);
            return true;
        }

        /// <summary>
        /// 写入字段
        /// </summary>
        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            // A ZData value is stored by its JObject, and null becomes an explicit JSON null
            // rather than removing the key. Anything else goes through JToken.FromObject.
            data[binder.Name] = value is ZData zdata ? zdata.data : value == null ? JValue.CreateNull() : JToken.FromObject(value);
            return true;
        }

        public override IEnumerable<string> GetDynamicMemberNames()
        {
            return data.Properties().Select(x => x.Name);
        }

        public override string ToString()
        {
            // Formatting.None gives compact JSON with no indentation.
            return data.ToString(Formatting.None);
        }

        private static object ToValue(JToken token)
        {
            switch (token)
            {
                case JObject obj:
                    return new ZData(obj);
                case JArray array:
                    // Conversion is recursive: [1, {"a": 2}] becomes object[] { 1L, ZData }, since
                    // Json.NET stores integers as long.
                    return array.Select(ToValue).ToArray();
                case JValue value:
                    return value.Value;
                default:
                    return null;
            }
        }

        public void Dispose()
        {
            // Removes every property of the wrapped JObject, which also empties it for any other
            // holder of that same object.
            data.RemoveAll();
        }
    }

    /// <summary>
    /// 反序列/序列化ZData
    /// </summary>
    public sealed class ZJson
    {
        /// <summary>
        /// 把json数据分析带ZData对象中
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public static ZData Parse(string json)
        {
            // JObject.Parse accepts only a JSON object at the top level; an array or a scalar
            // throws.
            return new ZData(JObject.Parse(json));
        }

        /// <summary>
        /// 把json数据解析为指定类型
        /// </summary>
        /// <param name="json"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T Parse<T>(string json)
        {
            return (T)Parse(json, typeof(T));
        }

        /// <summary>
        /// 分析json数据为指定类型
        /// </summary>
        /// <param name="json"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static object Parse(string json, Type type)
        {
            return type == typeof(ZData) ? Parse(json) : JsonConvert.DeserializeObject(json, type);
        }

        /// <summary>
        /// 把对象转变成json字符串
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static string ToJson(object o)
        {
            return o is ZData zdata ? zdata.ToString() : JsonConvert.SerializeObject(o);
        }

        /// <summary>
        /// 把对象解析成Bson协议的二进制数组
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static byte[] ToBytes(object o)
        {
            using (var stream = new MemoryStream())
            {
#pragma warning disable CS0618 // Json.NET 自带的 BSON 写入器
                using (var writer = new BsonWriter(stream))
#pragma warning restore CS0618
                {
                    // A ZData is written through its JObject, so its JSON properties are
                    // serialized rather than the wrapper object.
                    JsonSerializer.CreateDefault().Serialize(writer, o is ZData zdata ? zdata.data : o);
                }

                // The stream is read after the writer's block has ended, so everything written is
                // in it.
                return stream.ToArray();
            }
        }
    }
}
