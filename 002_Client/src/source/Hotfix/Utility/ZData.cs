using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using System.Dynamic;
using ElsaFen.Datable;

namespace ElsaFen
{
    /// <summary>
    /// ZData 类似json的字典对象
    /// </summary>
    public sealed class ZData : IDatable, IDisposable
    {
        public string name => string.Empty;

        public void Dispose()
        {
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
            return null;
        }

        /// <summary>
        /// 把json数据解析为指定类型
        /// </summary>
        /// <param name="json"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T Parse<T>(string json)
        {
            return default(T);
        }

        /// <summary>
        /// 分析json数据为指定类型
        /// </summary>
        /// <param name="json"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static object Parse(string json, Type type)
        {
            return null;
        }

        /// <summary>
        /// 把对象转变成json字符串
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static string ToJson(object o)
        {
            return string.Empty;
        }

        /// <summary>
        /// 把对象解析成Bson协议的二进制数组
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static byte[] ToBytes(object o)
        {
            return null;
        }
    }
}
