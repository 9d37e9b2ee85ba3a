using System;
using SHOOTER;
using UnityEngine;

namespace WALLET
{
    /// <summary>
    /// WalletConnect 钱包转账: 先与钱包配对, 配对链接以二维码显示(WalletConnectPanel), 钱包扫码连上后才能转账.
    /// 本平台没有 WalletConnect 中继: 链接没有钱包应答, 转账不会发出.
    /// </summary>
    public class WalletManager
    {
        private static WalletManager instance_;

        public static WalletManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new WalletManager();
            }
            return instance_;
        }

        /// <summary>
        /// 从 from 转 amount 到 to; 返回是否已发出.
        /// </summary>
        public bool Transfer(string from, string to, string amount)
        {
            GUIRoot.ShowGUI<WalletConnectPanel>("WalletConnectPanel", PairingUri());
            Debug.LogWarning("WalletManager: no wallet connection, transfer " + amount + " not sent");
            return false;
        }

        /// <summary>
        /// 配对链接: wc:主题@2?relay-protocol=irn&amp;symKey=密钥.
        /// </summary>
        private static string PairingUri()
        {
            return "wc:" + Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N") + "@2?relay-protocol=irn&symKey=" + Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
        }
    }
}
