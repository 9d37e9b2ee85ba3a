/*
 * Extension methods that give Entity a component API by forwarding every call to the EntityManager
 * singleton, which stores component lists keyed by the entity's guid. The generic overloads pass
 * typeof(T) to the Type overloads and cast the result back.
 */
using System;

namespace ElsaFen.Game
{
   public static class EntityExtension
   {
      public static bool HasComponent<T>(this Entity entity) where T : EntityComponent
      {
         return entity.HasComponent(typeof(T));
      }

      public static bool HasComponent(this Entity entity, Type type)
      {
         return EntityManager.instance.HasComponent(entity, type);
      }

      /// <summary>
      /// If a component of exactly type T already exists, it is returned and dataList is ignored.
      /// The cast cannot fail because the manager matches exact runtime types.
      /// </summary>
      public static T AddComponent<T>(this Entity entity, params object[] dataList) where T : EntityComponent, new()
      {
         return (T)entity.AddComponent(typeof(T), dataList);
      }

      public static EntityComponent AddComponent(this Entity entity, Type type, params object[] dataList)
      {
         return EntityManager.instance.AddComponent(type, entity, dataList);
      }

      public static T GetComponent<T>(this Entity entity) where T : EntityComponent
      {
         return (T)entity.GetComponent(typeof(T));
      }

      public static EntityComponent GetComponent(this Entity entity, Type t)
      {
         return EntityManager.instance.GetComponent(t, entity);
      }

      /// <summary>
      /// Returns a copy of the list, or null when the entity never had a component list.
      /// </summary>
      public static EntityComponent[] GetComponents(this Entity entity)
      {
         return EntityManager.instance.GetComponents(entity);
      }

      public static bool DestroyComponent<T>(this Entity entity) where T : EntityComponent
      {
         return entity.DestroyComponent(typeof(T));
      }

      public static bool DestroyComponent(this Entity entity, Type t)
      {
         return EntityManager.instance.ReleaseComponent(entity, t);
      }

      public static void ClearComponent(this Entity entity)
      {
         EntityManager.instance.ClearComponent(entity);
      }
   }
}
