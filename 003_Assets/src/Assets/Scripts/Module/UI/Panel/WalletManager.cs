using UnityEngine;

namespace WALLET
{
    /// <summary>
    /// WalletConnect 钱包转账. 本平台没有钱包连接: 转账不会发出.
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
            Debug.LogWarning("WalletManager: no wallet connection, transfer " + amount + " not sent");
            return false;
        }
    }
}
