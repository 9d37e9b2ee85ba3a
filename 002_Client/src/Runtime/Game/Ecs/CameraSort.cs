using System.Net.WebSockets;
using UnityEngine;

namespace ElsaFen.Game
{
    /// <summary>
    /// Order of cameras in the main camera's overlay stack: WorldManager sorts by this value, so
    /// lower values render first and higher ones draw over them.
    /// </summary>
    public enum CameraSort
    {
        /// <summary>
        /// UI背景
        /// </summary>
        Background = 5,

        /// <summary>
        /// 场景世界
        /// </summary>
        GameWorld = 10,

        /// <summary>
        /// 2D特效
        /// </summary>
        Effect2D = 20,

        /// <summary>
        /// 2D世界
        /// </summary>
        Scene2D = 30,

        /// <summary>
        /// 2.5D 世界
        /// </summary>
        Actor = 35,

        /// <summary>
        /// 3D世界
        /// </summary>
        Scene3D = 40,

        /// <summary>
        /// Ecs组世界
        /// </summary>
        ECSWorld = 60,

        /// <summary>
        /// Ecs2D特效
        /// </summary>
        ECSEffect2D = 70,

        /// <summary>
        /// Ecs2D_Auxiliary特效
        /// </summary>
        ECSEffect2D_Auxiliary = 80,

        /// <summary>
        /// EcsUI
        /// </summary>
        ECSUI = 90,

        /// <summary>
        /// GM
        /// </summary>
        Gm = 95,

        /// <summary>
        /// UI
        /// </summary>
        UICamera = 100,
    }
}
