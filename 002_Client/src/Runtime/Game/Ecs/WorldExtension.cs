/*
 * Adds entity operations to World as extension methods, each delegating to the shared
 * EntityManager. Creation and component queries hand over the World object itself. Lookup, listing
 * and removal identify the world only by its runtime class name, so those three cannot tell apart
 * two instances of the same World subclass.
 */
using ElsaFen;
using ElsaFen.Game;

namespace ElsaFen
{
    /// <summary>
    /// 游戏世界管理器
    /// </summary>
    public static class WorldExtension
    {
        /// <summary>
        /// 添加一个新的实体
        /// </summary>
        /// <returns></returns>
        public static Entity NewEntity(this World world, params EntityComponent[] components)
        {
            // The overload without a guid passes 0 as the guid to CreateEntity.
            return Singleton<EntityManager>.instance.CreateEntity(world, 0, components);
        }

        /// <summary>
        /// 添加一个新的实体
        /// </summary>
        /// <returns></returns>
        public static Entity NewEntity(this World world, int guid, params EntityComponent[] components)
        {
            return Singleton<EntityManager>.instance.CreateEntity(world, guid, components);
        }

        /// <summary>
        /// 获得一个实体
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static Entity GetEntity(this World world, int guid)
        {
            // The key is the class name without namespace, so a world of class BattleWorld is
            // looked up as "BattleWorld".
            return Singleton<EntityManager>.instance.GetEntity(world.GetType().Name, guid);
        }

        /// <summary>
        /// 获得世界下所有的实体
        /// </summary>
        /// <returns></returns>
        public static Entity[] GetEntities(this World world)
        {
            return Singleton<EntityManager>.instance.GetEntities(world.GetType().Name);
        }

        /// <summary>
        /// 销毁一个实体
        /// </summary>
        /// <param name="guid"></param>
        public static void RemoveEntity(this World world, int guid)
        {
            Singleton<EntityManager>.instance.ReleaseEntity(world.GetType().Name, guid);
        }

        /// <summary>
        /// 获得世界下所有组件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T[] GetComponents<T>(this World world) where T : EntityComponent
        {
            // Passes the World object rather than its name, like the creation calls above.
            return Singleton<EntityManager>.instance.GetComponents<T>(world);
        }
    }
}
