// Stand-in for QRCoder's Unity part (QRCoder.Unity.UnityQRCode, not in the QRCoder package): draws the QR module matrix into a Texture2D.
using QRCoder;
using UnityEngine;

namespace QRCoder.Unity
{
    public class UnityQRCode
    {
        private readonly QRCodeData data;

        public UnityQRCode(QRCodeData data)
        {
            this.data = data;
        }

        public Texture2D GetGraphic(int pixelsPerModule)
        {
            int modules = data.ModuleMatrix.Count;
            int size = modules * pixelsPerModule;
            Texture2D texture = new Texture2D(size, size, TextureFormat.RGBA32, false);
            for (int y = 0; y < size; y++)
            {
                for (int x = 0; x < size; x++)
                {
                    bool dark = data.ModuleMatrix[y / pixelsPerModule][x / pixelsPerModule];
                    texture.SetPixel(x, size - 1 - y, dark ? new Color(0, 0, 0, 1) : new Color(1, 1, 1, 1));
                }
            }
            texture.Apply();
            return texture;
        }
    }
}
