using System;
using UnityEngine;

namespace WALLET
{
    /// <summary>
    /// MetaMask 钱包. 连接后发送交易(to 合约地址, data 调用数据).
    /// 本平台没有 MetaMask: Connect 直接以失败回调.
    /// </summary>
    public class MetaMaskWalletManager
    {
        private static MetaMaskWalletManager instance_;

        public static MetaMaskWalletManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new MetaMaskWalletManager();
            }
            return instance_;
        }

        /// <summary>
        /// 连接并发送交易: 发出后调 sending, 失败调 fail, 成功调 success.
        /// </summary>
        public void Connect(string data, string to, Action sending, Action fail, Action success)
        {
            Debug.LogWarning("MetaMaskWalletManager: no MetaMask");
            if (fail != null)
            {
                fail();
            }
        }
    }
}
