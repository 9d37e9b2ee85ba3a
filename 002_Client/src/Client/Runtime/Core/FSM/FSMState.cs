using ElsaFen.Datable;

namespace ElsaFen.Game
{
   public class FSMState : IDatable
   {
      public virtual string name
      {
         get;
      }

      public FSMState(string name)
      {
         this.name = name;
      }

      protected internal virtual void Awake(Entity entity)
      {

      }

      protected internal virtual void Execut()
      {

      }

      protected internal virtual void Exit()
      {

      }

      public void Dispose()
      {

      }
   }
}
