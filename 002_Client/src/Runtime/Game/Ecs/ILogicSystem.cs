using System;
using ElsaFen.Game;

namespace ElsaFen.ECS
{
    /// <summary>
    /// 世界逻辑系统，World 在 FixedUpdate 中执行(需要无参构造)
    /// </summary>
    public interface ILogicSystem : IDisposable
    {
        /// <summary>
        /// 执行一次逻辑
        /// </summary>
        void Exexut(World world);
    }
}
