using System;
using System.Collections.Generic;
using QRCoder;
using QRCoder.Unity;
using UnityEngine;

namespace SHOOTER.Framework
{
    /// <summary>
    /// 分享管理器. 分享到平台(pt: 1 微信好友, 2 朋友圈...), 成功后调用 ShareFunc; 生成二维码.
    /// 没有接入平台 SDK: 分享记在 shares 里并视为成功.
    /// </summary>
    public class ShareManager : MonoBehaviour
    {
        public class ShareInfo
        {
            public int pt;
            public string title;
            public string desc;
            public string url;
            public string icon;
        }

        /// <summary>
        /// 分享成功的回调.
        /// </summary>
        public Action ShareFunc;

        /// <summary>
        /// 已发起的分享.
        /// </summary>
        public readonly List<ShareInfo> shares = new List<ShareInfo>();

        public void Share(int pt, string title, string desc, string url, string icon)
        {
            shares.Add(new ShareInfo { pt = pt, title = title, desc = desc, url = url, icon = icon });
            if (ShareFunc != null)
            {
                ShareFunc();
            }
        }

        /// <summary>
        /// 订单号前缀: 账号 guid 加本机标识.
        /// </summary>
        public string GetShareID(string guid)
        {
            return guid + "-" + SystemInfo.deviceUniqueIdentifier;
        }

        /// <summary>
        /// 文本的二维码图片, 约 width x height 像素.
        /// </summary>
        public Texture ShareZcode(string text, int width, int height)
        {
            QRCodeData data = new QRCodeGenerator().CreateQrCode(text ?? "", QRCodeGenerator.ECCLevel.Q);
            int modules = Math.Max(1, data.ModuleMatrix.Count);
            int pixels = Math.Max(1, Math.Min(width, height) / modules);
            return new UnityQRCode(data).GetGraphic(pixels);
        }
    }
}
