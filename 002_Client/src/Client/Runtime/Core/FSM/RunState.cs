/*
 * State that mirrors itself onto an Animator bool named after the state. Awake finds the first
 * Animator on or under the entity's TransformComponent object, Execut sets the bool true and Exit
 * sets it false. When registered by type the parameter is "RunState". Without a TransformComponent
 * or an Animator, the hooks do nothing.
 */
using UnityEngine;

namespace ElsaFen.Game
{
   public sealed class RunState : FSMState
   {
      public RunState(string name) : base(name)
      {
      }

      public RunState()
      {
      }

      private Animator animator;
      protected internal override void Awake(Entity entity)
      {
         base.Awake(entity);

         var trans = entity.GetComponent<TransformComponent>();
         if (trans == null)
         {
            return;
         }
         this.animator = trans.gameObject.GetComponentInChildren<Animator>();
      }

      protected internal override void Execut()
      {
         base.Execut();
         if (animator == null)
         {
            return;
         }
         this.animator.SetBool(this.name, true);
      }

      protected internal override void Exit()
      {
         base.Exit();
         if (animator == null)
         {
            return;
         }
         this.animator.SetBool(this.name, false);
      }
   }
}
