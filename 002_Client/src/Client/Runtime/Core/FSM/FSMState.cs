/*
 * Base state for FSMEntry: a fixed name plus empty Awake, Execut and Exit hooks. FSMEntry calls
 * these on registration, on entering and on leaving the state. Dispose does nothing here.
 */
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

      /// <summary>
      /// 按类型注册的状态以类型名为名
      /// </summary>
      protected FSMState()
      {
         this.name = this.GetType().Name;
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
