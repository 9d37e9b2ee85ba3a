using System.Collections.Generic;
using UnityEngine;

namespace SHOOTER
{
    /// <summary>
    /// 平台 SDK 的上报(登录, 升级)和支付. 没有接入 SDK: 上报记在 reports 里并写日志.
    /// </summary>
    public class platform
    {
        public static platform _instance = new platform();

        /// <summary>
        /// 已上报的事件.
        /// </summary>
        public readonly List<string> reports = new List<string>();

        /// <summary>
        /// 登录游戏. info: "guid|服务器|名字|等级"; is_new: 1 新手.
        /// </summary>
        public void on_game_login(string info, int is_new)
        {
            Report("login " + info + " " + is_new);
        }

        /// <summary>
        /// 角色升级.
        /// </summary>
        public void on_game_user_upgrade(int level)
        {
            Report("upgrade " + level);
        }

        /// <summary>
        /// 支付(充值, 月卡, 年卡). 没有接入支付 SDK: 付款不会完成, 上报后总是回答未付款(unpaid).
        /// </summary>
        public void on_game_pay(int recharge_id, System.Action unpaid)
        {
            Report("pay " + recharge_id + " unpaid");
            unpaid();
        }

        private void Report(string text)
        {
            reports.Add(text);
            Debug.Log("platform: " + text);
        }
    }
}
