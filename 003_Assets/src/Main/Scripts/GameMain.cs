/*
 * Main builds the World, then hands LoadSubGame the full name of Entry; Entry sets up the startup
 * objects in order and switches to the login state last.
 */
using ElsaFen;
using ElsaFen.Game;
using UnityEngine;

namespace SHOOTER
{
    /// <summary>
    /// 热更入口: Startup 加载 SHOOTER 程序集后调用 Main, 以子游戏方式进入游戏
    /// </summary>
    [EntryOptions("Main")]
    public class GameMain
    {
        public static void Main()
        {
            Client.Game.CreateWorld<World>();
            // This resolves to "SHOOTER.GameMain.Entry", and nameof keeps the string in step if
            // Entry is renamed.
            Client.Game.LoadSubGame(0, typeof(GameMain).FullName + "." + nameof(Entry));
        }

        /// <summary>
        /// 子游戏入口(WorldManager.EntrySubGame): 创建常驻对象, 注册网络消息, 显示常驻界面, 进入登录状态
        /// </summary>
        public static void Entry(object[] args)
        {
            _ = AppFacade.Instance;
            Object.DontDestroyOnLoad(new GameObject("MonoSingleton"));
            Config.Init();
            Message.Init();
            GUIRoot.Init();
            platform_config_common.Load();
            State.ChangeState(GameState.ss_login);
        }
    }
}
