/*
 * Per-entity finite state machine holding a list of FSMState instances. States are registered by
 * instance or by type, and registration calls their Awake with the entity. States are looked up by
 * name or by exact type. Switch calls Exit on the current state, then Execut on the new one, and
 * records its type. Registration rejects only duplicate names, so several states of one type can
 * coexist, while type lookups return the first one registered.
 */
using System;
using System.Collections.Generic;

namespace ElsaFen.Game
{
   public class FSMEntry
   {
      public Entity entity
      {
         get;
         set;
      }

      public FSMState current
      {
         get;
         private set;
      }

      public Type currentType
      {
         get;
         private set;
      }

      private List<FSMState> states = new List<FSMState>();

      public FSMEntry(Entity entity)
      {
         this.entity = entity;
      }

      public bool HasState(string name)
      {
         return this.states.Exists(x => x.name == name);
      }

      public bool HasState(Type type)
      {
         return this.states.Exists(x => x.GetType() == type);
      }

      public bool HasState<T>() where T : FSMState
      {
         return this.HasState(typeof(T));
      }

      public bool HasState(FSMState state)
      {
         return this.HasState(state.GetType());
      }

      /// <summary>
      /// Duplicates are detected by name, not by type. A rejected state is neither added nor
      /// awoken.
      /// </summary>
      public bool Register(FSMState state)
      {
         if (this.HasState(state.name))
         {
            return false;
         }

         this.states.Add(state);
         state.Awake(this.entity);

         return true;
      }

      /// <summary>
      /// Returns null for types that are not FSMState and for duplicates. The type needs a
      /// parameterless constructor; through FSMState's protected constructor, that names the state
      /// after its class, so registering the same type twice fails on the name.
      /// </summary>
      public FSMState Register(Type type)
      {
         if (!typeof(FSMState).IsAssignableFrom(type))
         {
            return null;
         }

         var state = (FSMState)Activator.CreateInstance(type);
         if (!this.Register(state))
         {
            return null;
         }

         return state;
      }

      /// <summary>
      /// Returns null rather than throwing when the type is already registered.
      /// </summary>
      public T Register<T>() where T : FSMState, new()
      {
         return (T)this.Register(typeof(T));
      }

      public void Unregister(Type type)
      {
         var state = this.states.Find(x => x.GetType() == type);
         if (state == null)
         {
            return;
         }

         this.Unregister(state);
      }

      public void Unregister(string name)
      {
         var state = this.states.Find(x => x.name == name);
         if (state == null)
         {
            return;
         }

         this.Unregister(state);
      }

      public void Unregister<T>() where T : FSMState
      {
         this.Unregister(typeof(T));
      }

      public void Unregister(FSMState state)
      {
         if (!this.states.Contains(state))
         {
            return;
         }

         state.Dispose();

         this.states.Remove(state);
      }

      public FSMState GetState(string name)
      {
         return this.states.Find(x => x.name == name);
      }

      public FSMState GetState(Type type)
      {
         return this.states.Find(x => x.GetType() == type);
      }

      public T GetState<T>() where T : FSMState
      {
         return (T)this.GetState(typeof(T));
      }

      /// <summary>
      /// Does nothing when the name is already current or not registered. Otherwise it runs Exit,
      /// logs, then runs Execut, so the log shows both the old and the new name.
      /// </summary>
      public void Switch(string name)
      {
         if (current != null && current.name == name)
         {
            return;
         }

         var state = this.GetState(name);
         if (state == null)
         {
            return;
         }

         if (this.current != null)
         {
            this.current.Exit();
         }

         Client.Console.WriteLine(string.Format("switch [{0}] fsm state [{1}] to [{2}]", this.entity.guid, this.current?.name, state.name));
         this.current = state;
         this.current.Execut();

         this.currentType = state.GetType();
      }

      /// <summary>
      /// Compares types, not names. With "Idle" and "Walk" both registered as NoneState and Idle
      /// current, Switch(typeof(NoneState)) returns false. For a different type, the first
      /// registered instance is chosen.
      /// </summary>
      public bool Switch(Type type)
      {
         if (this.currentType == type)
         {
            return false;
         }

         var state = this.GetState(type);
         if (state == null)
         {
            return false;
         }

         if (this.current != null)
         {
            this.current.Exit();
         }

         Client.Console.WriteLine(string.Format("switch [{0}] fsm state [{1}] to [{2}]", this.entity.guid, this.current?.name, state.name));
         this.current = state;
         this.current.Execut();

         this.currentType = type;
         return true;
      }

      /// <summary>
      /// Disposes every registered state and resets current without calling its Exit.
      /// </summary>
      public void Dispose()
      {
         states.ForEach(x => x.Dispose());
         states.Clear();

         this.current = null;
         this.currentType = null;

         GC.SuppressFinalize(this);
      }
   }
}
