/*
 * Handle for one game object: a guid, its World and a Visibility value, while EntityManager keeps
 * its components under the guid. Dispose only drops the world and sets the visibility to
 * Inactived.
 */
using System;

namespace ElsaFen.Game
{
   public sealed class Entity : IDisposable
   {
      public int guid
      {
         get;
      }

      public World world
      {
         get;
         private set;
      }

      public Visibility visibility
      {
         get;
         set;
      }

      internal Entity(int guid, World world)
      {
         this.guid = guid;
         this.world = world;
      }

      public void Dispose()
      {
         this.world = null;
         this.visibility = Visibility.Inactived;
      }
   }
}
