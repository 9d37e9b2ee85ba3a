/*
 * Wraps an FSMEntry bound to the owning entity and exposes its state registry and state switching
 * as an entity component. Awake must run first, because it creates the entry that every other
 * member forwards to. States can be seeded through the Awake arguments, and Dispose disposes the
 * entry.
 */
using System;
using ElsaFen.Execute;

namespace ElsaFen.Game
{
    public class FSMComponent: EntityComponent
    {
        public FSMEntry entry { get; private set; }
        public override void Awake(params object[] dataList)
        {
            // The entry is created before the argument check, so an empty or null argument list
            // still leaves a usable machine with no states.
            entry = new FSMEntry(entity);
            if (dataList == null || dataList.Length == 0)
            {
                return;
            }

            // Each argument that is an FSMState instance is registered as given, and each argument
            // that is a Type is registered by type. Any other argument is ignored.
            for (int i = 0; i < dataList.Length; i++)
            {
                var state = dataList[i] as FSMState;
                if (state!=null)
                {
                    Register(state);
                }
                var typeState = dataList[i] as Type;
                if (typeState!=null)
                {
                    Register(typeState);
                }
            }
        }

        public bool HasState(string name)
        {
            return entry.HasState(name);
        }
        public bool HasState(Type type)
        {
            return entry.HasState(type);
        }
        public bool HasState<T>() where T : FSMState
        {
            return entry.HasState<T>();
        }
        /// <summary>
        /// Matches by the state's runtime type rather than by instance, so any instance of the same
        /// class counts as present.
        /// </summary>
        public bool HasState(FSMState state)
        {
            return HasState(state.GetType());
        }

        public bool Register(FSMState state)
        {
            return entry.Register(state);
        }

        public FSMState Register(Type type)
        {
            return entry.Register(type);
        }

        public T Register<T>() where T : FSMState, new()
        {
            return entry.Register<T>();
        }

        public void Unregister(Type type)
        {
            entry.Unregister(type);
        }
        public void Unregister(string name)
        {
            entry.Unregister(name);
        }
        public void Unregister<T>() where T : FSMState
        {
            entry.Unregister<T>();
        }
        public void Unregister(FSMState state)
        {
            entry.Unregister(state);
        }
        public FSMState GetState(string name)
        {
            return entry.GetState(name);
        }

        public FSMState GetState(Type type)
        {
            return entry.GetState(type);
        }

        public T GetState<T>() where T : FSMState
        {
            return entry.GetState<T>();
        }
        public void Switch(string name)
        {
            entry.Switch(name);
        }
        /// <summary>
        /// Unlike Switch(Type) and Switch(string), this overload passes on the entry's boolean
        /// result, which InputLinstenerComponent uses to pick its facing logic.
        /// </summary>
        public bool Switch<T>() where T:FSMState
        {
            return entry.Switch(typeof(T));
        }
        public void Switch(Type type)
        {
            entry.Switch(type);
        }
        public override void Dispose()
        {
            entry.Dispose();
        }
    }
}
