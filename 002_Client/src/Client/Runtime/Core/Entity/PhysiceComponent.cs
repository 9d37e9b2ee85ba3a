/*
 * Entity component that reports physics contacts between entities. Awake attaches a nested
 * MonoBehaviour to the GameObject of the entity's TransformComponent. Unity calls that
 * MonoBehaviour's collision and trigger messages, and each one looks for the same MonoBehaviour on
 * the other object. When it finds one, it passes the other entity to OnEntryCollider,
 * OnExitCollider or OnStayCollider. Collisions and triggers share these three methods, and objects
 * without the context are ignored.
 */
using UnityEngine;
using ElsaFen;

namespace ElsaFen.Game
{
   public class PhysiceComponent : EntityComponent
   {
      private EntityPhysiceContext _physiceContext;
      private TransformComponent _transformComponent;

      public override void Awake(params object[] dataList)
      {
         base.Awake(dataList);

         // TransformComponent must be added to the entity first. Otherwise GetComponent returns
         // null and reading gameObject throws.
         _transformComponent = this.entity.GetComponent<TransformComponent>();
         _physiceContext = _transformComponent.gameObject.AddComponent<EntityPhysiceContext>();
         _physiceContext.entity = this.entity;
         _physiceContext.physice = this;
      }

      #region EntityPhysiceContext

      /// <summary>
      /// Sits on the Unity GameObject and links it back to the entity and to this component.
      /// Finding an instance of it on another object is how a contact partner is recognised.
      /// </summary>
      class EntityPhysiceContext : MonoBehaviour
      {
         public Entity entity;
         public PhysiceComponent physice;

         void OnCollisionEnter(Collision other)
         {
            var entityphysice = other.gameObject.GetComponent<EntityPhysiceContext>();
            if (entityphysice == null)
            {
               return;
            }
            this.physice.OnEntryCollider(entityphysice.entity);
         }

         void OnCollisionExit(Collision other)
         {
            var entityphysice = other.gameObject.GetComponent<EntityPhysiceContext>();
            if (entityphysice == null)
            {
               return;
            }
            this.physice.OnExitCollider(entityphysice.entity);
         }

         void OnCollisionStay(Collision other)
         {
            var entityphysice = other.gameObject.GetComponent<EntityPhysiceContext>();
            if (entityphysice == null)
            {
               return;
            }
            this.physice.OnStayCollider(entityphysice.entity);
         }

         private void OnTriggerEnter(Collider other)
         {
            var entityphysice = other.gameObject.GetComponent<EntityPhysiceContext>();
            if (entityphysice == null)
            {
               return;
            }
            this.physice.OnEntryCollider(entityphysice.entity);
         }

         private void OnTriggerExit(Collider other)
         {
            var entityphysice = other.gameObject.GetComponent<EntityPhysiceContext>();
            if (entityphysice == null)
            {
               return;
            }
            this.physice.OnExitCollider(entityphysice.entity);
         }

         private void OnTriggerStay(Collider other)
         {
            var entityphysice = other.gameObject.GetComponent<EntityPhysiceContext>();
            if (entityphysice == null)
            {
               return;
            }
            this.physice.OnStayCollider(entityphysice.entity);
         }
      }
      #endregion

      /// <summary>
      /// Receives the other entity, not this one. The base versions only log a tag and that
      /// entity's guid, for example [ENTRY]42.
      /// </summary>
      public virtual void OnEntryCollider(Entity entity)
      {
         Client.Console.WriteLine("[ENTRY]" + entity.guid);
      }

      public virtual void OnExitCollider(Entity entity)
      {
         Client.Console.WriteLine("[EXIT]" + entity.guid);
      }

      public virtual void OnStayCollider(Entity entity)
      {
         Client.Console.WriteLine("[STAY]" + entity.guid);
      }
   }
}
