using System;
using System.Security.Cryptography;
using System.Text;

namespace ElsaFen
{
    /// <summary>
    /// 字节与字符串转换(UTF-8)、MD5
    /// </summary>
    public static class EncodingExtension
    {
        /// <summary>
        /// UTF-8 字节转字符串(null 返回 null)
        /// </summary>
        /// <param name="bytes"></param>
        public static string GetString(this byte[] bytes)
        {
            return bytes == null ? null : Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// 字符串转 UTF-8 字节(null 返回空数组)
        /// </summary>
        /// <param name="value"></param>
        public static byte[] GetBytes(this string value)
        {
            return value == null ? Array.Empty<byte>() : Encoding.UTF8.GetBytes(value);
        }

        /// <summary>
        /// 字节的 md5(小写十六进制)
        /// </summary>
        /// <param name="bytes"></param>
        public static string GetMd5(this byte[] bytes)
        {
            return Convert.ToHexString(MD5.HashData(bytes ?? Array.Empty<byte>())).ToLowerInvariant();
        }
    }
}
