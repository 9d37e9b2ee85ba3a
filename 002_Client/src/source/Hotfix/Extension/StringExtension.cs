/*
 * String and JSON helpers: a QR code sprite, Newtonsoft wrappers for parsing and serializing, a
 * server response status check, a name-to-Type table and an email pattern test. It also holds a
 * random check code, path rewriting, SHA-256 and MD5 hashing, and hex color parsing.
 * GenerateCheckCode is the only member with state, a static call counter shared by every call.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.UI;
using static ElsaFen.Client;
using System.IO;
using ElsaFen.Execute;

namespace ElsaFen
{
    /// <summary>
    /// 字符串扩展
    /// </summary>
    public static class StringExtension
    {
        public static Sprite GenericSprite(this string data)
        {
            // Encodes data at error-correction level Q and renders 10 pixels per QR module. Point
            // filtering keeps module edges sharp when scaled, and the sprite pivots at its center
            // at 100 pixels per unit.
            var qrCode = new QRCoder.QRCodeGenerator();
            var qrCodeData = qrCode.CreateQrCode(data, QRCoder.QRCodeGenerator.ECCLevel.Q, false, false);
            var qrCodeAsBitmap = new QRCoder.Unity.UnityQRCode(qrCodeData);
            var tex = qrCodeAsBitmap.GetGraphic(10);
            tex.filterMode = FilterMode.Point;
            return Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f), 100);
        }

        /// <summary>
        /// 确保响应是正确的
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool EnsureResponseStatusCode(this JObject data, Action<int> action = null)
        {
            // Success means status reads "100". Otherwise a nonzero code is logged and passed to
            // action; without a code, or with code 0, the message field is shown as a toast. Both
            // failure paths return false.
            if (data["status"].ToString() != "100")
            {
                if (data.ContainsKey("code") && data.Value<int>("code") != 0)
                {
                    Debug.LogError(data.Value<int>("code"));
                    if (action != null)
                    {
                        action(data.Value<int>("code"));
                    }

                    return false;
                }

                Window.Toast(data["message"].ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// 从字符串生成类型
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static Type GetTypeWithStringName(this string name)
        {
            // Matching is exact and case-sensitive, so "Int" or "Int32" give typeof(object), as do
            // null and any other unknown name.
            switch (name)
            {
                case "int":
                    return typeof(int);
                case "float":
                    return typeof(float);
                case "double":
                    return typeof(double);
                case "string":
                    return typeof(string);
                case "bool":
                    return typeof(bool);
                case "uint":
                    return typeof(uint);
                case "long":
                    return typeof(long);
                case "ulong":
                    return typeof(ulong);
                case "byte":
                    return typeof(byte);
                default:
                    return typeof(object);
            }
        }

        /// <summary>
        /// 是否为合法的email地址
        /// </summary>
        /// <param name="email"></param>
        /// <returns></returns>
        public static bool IsValidEmail(this string email)
        {
            if (string.IsNullOrWhiteSpace(email))
                return false;

            try
            {
                return Regex.IsMatch(email,
                                     @"^[^@\s]+@[^@\s]+\.[^@\s]+$",
                                     RegexOptions.IgnoreCase);
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
        }

        /// <summary>
        /// Shared by all calls and incremented on each, so two calls within the same clock tick
        /// feed different tick values into the seed.
        /// </summary>
        private static int callCount = 0;

        /// <summary>
        ///  产生一个指定长度(codeCount)的随机字母和数字混合字符串，用于生成验证码
        /// </summary>
        /// <param name="codeCount"> 生成的位数</param>
        /// <returns></returns>
        public static string GenerateCheckCode(int codeCount)
        {
            string str = string.Empty;
            long ticks = DateTime.Now.Ticks + callCount;
            callCount++;
            // The seed ORs the low 32 bits of ticks with ticks shifted right by the counter; a
            // shift of a long uses only the counter's low six bits.
            System.Random random = new System.Random(((int)(((ulong)ticks) & 0xffffffffL)) | ((int)(ticks >> callCount)));
            for (int i = 0; i < codeCount; i++)
            {
                char ch;
                int next = random.Next();
                // For an even draw, (next/2)%10 picks '0'–'9' counting from 0x30; for an odd one,
                // (next/2)%26 picks 'A'–'Z' counting from 0x41. next = 7 gives 'D', next = 8 gives
                // '4'.
                if ((next % 2) == 0)
                {
                    ch = (char)(0x30 + ((next / 2) % 10)); // 奇偶只决定数字或字母
                }
                else
                {
                    ch = (char)(0x41 + ((next / 2) % 0x1a));
                }
                str = str + ch.ToString();
            }
            return str;
        }

        /// <summary>
        /// json字符串转为Jsonobject
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static JObject GetJObject(this string value)
        {
            return JObject.Parse(value);
        }

        /// <summary>
        /// 反序列化json字符串
        /// </summary>
        /// <param name="value"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T Deserialied<T>(this string value)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(value);
        }

        /// <summary>
        /// 对象转json字符串
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string ToJson(this object data)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(data);
        }
        /// <summary>
        /// 获取统一下载路径
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string GetElementAssetBundlePath(this string path)
        {
            string val=path;
            // Two cuts drop the file name and its parent folder before the platform folder is
            // inserted. "a/b/c/x.ab" becomes "a/b/{platform}/x.ab", with the platform name
            // lower-cased. The path needs at least two '/' or Substring throws.
            val=val.Substring(0,val.LastIndexOf('/'));
            val=val.Substring(0,val.LastIndexOf('/'));//移除掉文件名和父目录信息確保没有冲突

            return val+"/"+AppConfig.GetPlatformName().ToLower()+"/"+Path.GetFileName(path);
        }
        /// <summary>
        /// 规格化路径
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string NormalPath(this string path)
        {
            return path.Replace("\\","/");
        }
        /// <summary>
        /// 根据索引取出文件夹名称
        /// </summary>
        /// <param name="path"></param>
        /// <param name="childIndex"></param>
        /// <returns></returns>
        public static string GetFolder(this string path,int childIndex)
        {
            path=path.NormalPath();
            // Segments are indexed after backslashes become '/': "a\b/c" with index 1 gives "b",
            // and an index past the end gives an empty string.
            var nodes=path.Split('/');
            if(childIndex>=nodes.Length)
            {
                return string.Empty;
            }
            return nodes[childIndex];
        }
        /// <summary>
        /// 通用sha256算法
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string Sha256(this string value)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] bytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(value));
                string hex = string.Empty;
                foreach (var hashByte in bytes)
                {
                    // Each byte becomes two lowercase hex digits, so the result is always 64
                    // characters. The input and its hash are also written to Client.Console.
                    hex += $"{hashByte:x2}";
                }
                Client.Console.WriteLine($"org:{value} sha256:{hex}");
                return hex;
            }
        }
        /// <summary>
        /// 尝试反序列化
        /// </summary>
        /// <param name="text"></param>
        /// <param name="data"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static bool TryGetJson<T>(this string text, out T data)
        {
            try
            {
                data = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(text);
                return true;
            }
            catch (Exception e)
            {
                // Any exception from deserializing is logged; data is then set to default(T) and
                // false is returned.
                Client.Console.WriteError(e);
                data = default(T);
                return false;
            }
        }

        /// <summary>
        /// 检查字符是否为null或者为没有内容
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public static bool IsNullOrEmpty(this string target)
        {
            return string.IsNullOrEmpty(target);
        }

        /// <summary>
        /// 获取字符串的md5编码
        /// </summary>
        /// <param name="info">需要转换的字符串</param>
        public static string GetMd5(this string info)
        {
            return System.Text.Encoding.UTF8.GetBytes(info).GetMd5();
        }

        /// <summary>
        /// 十六进制颜色转Color
        /// </summary>
        /// <param name="hex"></param>
        public static Color ToColor(this string hex)
        {
            // Strips a 0x or # prefix and turns the letter O into zero, then reads two hex digits
            // each for red, green and blue: "#FF8000" gives (255, 128, 0, 255). An eight-digit
            // string adds alpha, so "0x11223344" has alpha 0x44; any other length keeps 255.
            hex = hex.Replace("0x", string.Empty);
            hex = hex.Replace("#", string.Empty);
            hex = hex.Replace("O", "0");
            hex = hex.Replace("o", "0");

            byte a = 255;
            byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
            byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
            byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
            if (hex.Length == 8)
            {
                a = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
            }

            return new Color32(r, g, b, a);
        }

        /// <summary>
        /// 将csv类型的字符串解析为颜色数组
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static Color[] ToColors(this string str)
        {
            var nodes = str.Split(',');
            var values = new Color[nodes.Length];

            for (int i = 0; i < nodes.Length; i++)
            {
                // Only entries starting with 0x are parsed, so "0xFF0000,red" gives red followed
                // by the default Color (0, 0, 0, 0).
                if (nodes[i].StartsWith("0x"))
                {
                    values[i] = nodes[i].ToColor();
                }
            }

            return values;
        }
    }
}
