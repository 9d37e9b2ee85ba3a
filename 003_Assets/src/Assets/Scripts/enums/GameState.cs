using UnityEngine;

public enum GameState
{
    /// <summary>
    /// Values count up from 0 in this order, so inserting a member shifts every later value,
    /// including the number ChangeState logs.
    /// </summary>
    ss_none, //  无状态
    ss_login, // 初始界面
    ss_hall, // 游戏大厅
    ss_account, // 账号管理
    ss_offline_battle,  // 正在离线战斗
    ss_battle_history,  // 战斗回放
    ss_battle, // 在关卡内
    ss_ofbattle, // 在擂台内
    ss_newplayerguide, // 新手引导
    ss_battle_result, // 战斗结算
}
