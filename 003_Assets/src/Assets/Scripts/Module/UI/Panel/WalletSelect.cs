using System;
using UnityEngine;

namespace WALLET
{
    /// <summary>
    /// 钱包选择. 让玩家选 MetaMask 或 WalletConnect 来签名交易.
    /// 本平台没有钱包应用: ShowActiove 选 WalletConnect(扫码配对), 没有钱包连上, 以失败回调.
    /// </summary>
    public class WalletSelect
    {
        private static WalletSelect instance_;
        private Action cancel_;

        public static WalletSelect GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new WalletSelect();
            }
            return instance_;
        }

        /// <summary>
        /// 玩家关闭选择时的回调.
        /// </summary>
        public void SetAction(Action cancel)
        {
            cancel_ = cancel;
        }

        /// <summary>
        /// 显示选择: 选 MetaMask 调 meta_mask, 选 WalletConnect 调 wallet_connect, 没有可用钱包调 fail.
        /// </summary>
        public void ShowActiove(Action meta_mask, Action wallet_connect, Action fail)
        {
            Debug.LogWarning("WalletSelect: no wallet app");
            if (wallet_connect != null)
            {
                wallet_connect();
            }
            if (fail != null)
            {
                fail();
            }
        }

        /// <summary>
        /// 玩家关闭选择.
        /// </summary>
        public void Cancel()
        {
            if (cancel_ != null)
            {
                cancel_();
            }
        }
    }
}
