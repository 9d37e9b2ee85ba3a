/*
 * Base class for entity components: subclasses override Awake to take their setup arguments and
 * Dispose to release what they hold.
 */
namespace ElsaFen.Game {
    using System;

    /// <summary>
    /// 带管理器的组件
    /// </summary>
    public abstract class EntityComponent:IDisposable
    {
        public Entity entity { get; internal set; }

        public virtual void Awake(params object[] dataList)
        {
        }

        public virtual void Dispose()
        {
        }
    }

}
