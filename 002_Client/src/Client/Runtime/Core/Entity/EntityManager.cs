/*
 * Singleton registry behind the Entity extension methods. Entities sit in lists keyed by the name
 * of their world's runtime type, and components sit in a separate map keyed by entity guid.
 * Component lookups compare exact runtime types, so a subclass never answers a request for its
 * base type. Releasing an entity or clearing a world disposes its components first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ElsaFen.Game
{
   sealed class EntityManager : Singleton<EntityManager>
   {
      /// <summary>
      /// Two World instances of the same class share one list here, and the string world arguments
      /// taken below must be that type name.
      /// </summary>
      private Dictionary<string, List<Entity>> entitys = new Dictionary<string, List<Entity>>();
      private Dictionary<int, List<EntityComponent>> components = new Dictionary<int, List<EntityComponent>>();

      public Entity CreateEntity(World world, int guid = 0, params EntityComponent[] components)
      {
         var worldKey = world.GetType().Name;
         if (!this.entitys.TryGetValue(worldKey, out var list))
         {
            this.entitys.Add(worldKey, list = new List<Entity>());
         }

         // A guid of 0 asks for a generated id, which is the hash code of a fresh Guid.
         var entity = new Entity(guid == 0 ? Guid.NewGuid().GetHashCode() : guid, world);
         list.Add(entity);
         if (components != null && components.Length > 0)
         {
            // Replaces any list already stored under this guid. Each component gets its entity
            // before Awake runs, and Awake receives an empty data list.
            this.components[entity.guid] = new List<EntityComponent>(components);
            foreach (var component in components)
            {
               component.entity = entity;
               component.Awake();
            }
         }

         return entity;
      }

      public bool ReleaseEntity(string world, int guid)
      {
         if (!this.entitys.TryGetValue(world, out var list))
         {
            return false;
         }

         var entity = list.Find(x => x.guid == guid);
         if (entity == null)
         {
            return false;
         }

         // Components are disposed first, and the guid keeps its emptied component list in the
         // map.
         this.ClearComponent(entity);

         list.Remove(entity);

         return true;
      }

      public Entity GetEntity(string world, int guid)
      {
         if (!this.entitys.TryGetValue(world, out var list))
         {
            return null;
         }

         return list.Find(x => x.guid == guid);
      }

      public Entity[] GetEntities(string world)
      {
         if (!this.entitys.TryGetValue(world, out var list))
         {
            return null;
         }

         var retvals = new Entity[list.Count];
         for (int i = 0; i < list.Count; i++)
         {
            retvals[i] = list[i];
         }

         return retvals;
      }

      public void Clear(string world)
      {
         if (!this.entitys.TryGetValue(world, out var list))
         {
            return;
         }

         for (int i = 0; i < list.Count; i++)
         {
            this.ClearComponent(list[i]);
         }

         list.Clear();
      }

      internal EntityComponent AddComponent(Type type, Entity entity, params object[] dataList)
      {
         if (!this.components.TryGetValue(entity.guid, out var list))
         {
            this.components.Add(entity.guid, list = new List<EntityComponent>());
         }

         // An existing component of exactly this type is returned as it is, and dataList is not
         // passed to it.
         var component = list.Find(x => x.GetType() == type);
         if (component != null)
         {
            return component;
         }

         component = (EntityComponent)Activator.CreateInstance(type);
         list.Add(component);
         // The entity is set before Awake so that Awake can read sibling components, as
         // PhysiceComponent does with TransformComponent.
         component.entity = entity;
         component.Awake(dataList);

         return component;
      }

      internal EntityComponent GetComponent(Type t, Entity entity)
      {
         if (!this.components.TryGetValue(entity.guid, out var list))
         {
            return null;
         }

         return list.Find(x => x.GetType() == t);
      }

      /// <summary>
      /// Returns a copy. The result is null when the guid has no entry and an empty array after
      /// ClearComponent.
      /// </summary>
      internal EntityComponent[] GetComponents(Entity entity)
      {
         if (!this.components.TryGetValue(entity.guid, out var list))
         {
            return null;
         }

         return list.ToArray();
      }

      /// <summary>
      /// Skips entities without a T. Returns an empty array, never null, when the world has no
      /// list.
      /// </summary>
      internal T[] GetComponents<T>(World world) where T : EntityComponent
      {
         var complist = new List<T>();
         if (this.entitys.TryGetValue(world.GetType().Name, out var list))
         {
            foreach (var entity in list)
            {
               var comp = entity.GetComponent<T>();
               if (comp != null)
               {
                  complist.Add(comp);
               }
            }
         }

         return complist.ToArray();
      }

      internal bool ReleaseComponent(Entity entity, Type t)
      {
         if (!this.components.TryGetValue(entity.guid, out var list))
         {
            return false;
         }

         var component = list.Find(x => x.GetType() == t);
         if (component == null)
         {
            return false;
         }

         component.Dispose();
         list.Remove(component);

         return true;
      }

      internal void ClearComponent(Entity entity)
      {
         if (!this.components.TryGetValue(entity.guid, out var list))
         {
            return;
         }

         // Disposes the components in list order, then empties the list but keeps the guid's
         // entry.
         for (int i = 0; i < list.Count; i++)
         {
            list[i].Dispose();
         }

         list.Clear();
      }

      internal bool HasComponent(Entity entity, Type type)
      {
         if (!this.components.TryGetValue(entity.guid, out var list))
         {
            return false;
         }

         return list.Find(x => x.GetType() == type) != null;
      }
   }
}
