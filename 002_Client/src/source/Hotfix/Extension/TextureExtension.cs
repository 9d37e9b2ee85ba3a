using UnityEngine;
using static ElsaFen.Client;

namespace ElsaFen
{
    /// <summary>
    /// unity2D贴图扩展
    /// </summary>
    public static class TextureExtension
    {
        /// <summary>
        /// 保存贴图
        /// </summary>
        /// <param name="texture"></param>
        /// <param name="path"></param>
        public static void SaveTexture2D(this Texture2D texture, string path)
        { 
            // Writes the texture as PNG and overwrites any existing file. The target folder must
            // already exist.
            System.IO.File.WriteAllBytes(path, texture.EncodeToPNG());
        }
    }
}
