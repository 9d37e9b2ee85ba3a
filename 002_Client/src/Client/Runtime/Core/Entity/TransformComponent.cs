/*
 * Ties an entity to a Unity GameObject and exposes its position, Euler rotation and scale. Awake
 * takes the object from data slot 0, either as an asset path loaded through Client.Resource or as
 * a GameObject. It tags the object with an EntityContext pointing back to the entity, then applies
 * slots 1 to 3, which default to zero, zero and one. Dispose destroys that object.
 */
using System;
using ElsaFen.Game;
using UnityEngine;

namespace ElsaFen.Game
{
   public sealed class EntityContext : MonoBehaviour
   {
      public Entity entity;
   }

   public class TransformComponent : EntityComponent
   {
      public GameObject gameObject
      {
         get;
         private set;
      }

      public Transform transform
      {
         get
         {
            return gameObject != null ? gameObject.transform : null;
         }
      }

      public Vector3 position
      {
         set
         {
            transform.position = value;
         }
         get
         {
            return transform.position;
         }
      }

      /// <summary>
      /// The rotation is stored as a quaternion, so reading it back normalises the angles to
      /// 0..360. For example, setting (-90, 0, 0) returns (270, 0, 0).
      /// </summary>
      public Vector3 rotation
      {
         set
         {
            transform.rotation = Quaternion.Euler(value);
         }
         get
         {
            return transform.rotation.eulerAngles;
         }
      }

      public Vector3 scale
      {
         set
         {
            transform.localScale = value;
         }
         get
         {
            return transform.localScale;
         }
      }

      public override void Awake(params object[] dataList)
      {
         // A non-empty string in slot 0 takes precedence. Otherwise slot 0 is read as a
         // GameObject.
         var rootpath = dataList.GetAndCast<string>(0);
         if (!rootpath.IsNullOrEmpty())
         {
            this.gameObject = Client.Resource.LoadAsset<GameObject>(rootpath);
         }
         else
         {
            this.gameObject = dataList.GetAndCast<GameObject>(0);
         }

         gameObject.GetOrAddComponent<EntityContext>().entity = entity;

         this.position = dataList.CastOrDefault<Vector3>(1, Vector3.zero);
         this.rotation = dataList.CastOrDefault<Vector3>(2, Vector3.zero);
         this.scale = dataList.CastOrDefault<Vector3>(3, Vector3.one);
      }

      public override void Dispose()
      {
         if (gameObject == null)
         {
            return;
         }

         UnityEngine.Object.DestroyImmediate(this.gameObject);
      }
   }
}
