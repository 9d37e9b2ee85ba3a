/*
 * Tests the game layer: worlds created and closed through Client.Game, their cameras in the main
 * camera's overlay stack, entities and their components, the state machine, keyboard movement with
 * a following camera, and CameraCtrl's drag modes. The small World subclasses give each test
 * worlds under distinct names; GetWorld and CloseWorld take the type name, and CreateWorld returns
 * the world already open for a type. Stack returns the main camera's stack list, which the tests
 * hold and check after later changes, so that list is updated in place. Input is set through
 * Input.SetKey and Input.mousePosition and takes effect as Player runs frames, so every key
 * pressed is released in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using ElsaFen;
using ElsaFen.Game;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    public class FirstWorld : World
    {
    }

    public class SecondWorld : World
    {
    }

    /// <summary>A sub-game's world, under the name that EntrySubEmptyScene closes.</summary>
    public class SpaceWorld : World
    {
    }

    public class MainWorld : World
    {
        /// <summary>
        /// Counts Reload calls; the sub-game test expects one after re-entering this world and
        /// unloading the sub-game.
        /// </summary>
        public int reloads;

        public override void Reload()
        {
            reloads++;
        }
    }

    public class EntityWorld : World
    {
    }

    /// <summary>A sub-game whose entry makes its own world, with an entity in it.</summary>
    public class SubGameEntry
    {
        /// <summary>
        /// Found afterwards by its short type name, SubGameWorld, even though it is nested.
        /// </summary>
        public class SubGameWorld : World
        {
        }

        public static Entity made;

        /// <summary>
        /// LoadSubGame calls this entry by the full type name plus ".Entry", and the entity it
        /// stores lets the test find it in the new world.
        /// </summary>
        public static void Entry(object[] args) => made = Client.Game.CreateWorld<SubGameWorld>().NewEntity();
    }

    /// <summary>ElsaFen's worlds, entities, components, FSM and camera controller (Client.Game and the entity layer).</summary>
    public class WorldTests : System.IDisposable
    {
        public WorldTests()
        {
            Player.Initialize();
        }

        /// <summary>The world GameMain makes is the current one again, as the tests that enter SHOOTER find it.</summary>
        public void Dispose()
        {
            Client.Game.CreateWorld<World>();
        }

        /// <summary>The main camera's overlay stack, with the main camera shown again the way SHOOTER leaves its sub-game.</summary>
        private static List<Camera> Stack()
        {
            // Resets to a plain World and unloads any sub-game before reading the stack, so
            // earlier tests' cameras do not remain in it.
            Client.Game.CreateWorld<World>();
            Client.Game.UnloadSubGame();
            // cameraStack is URP's list of overlay cameras that the main camera renders on top of
            // its own output.
            return Camera.main.GetUniversalAdditionalCameraData().cameraStack;
        }

        private static void AssertNear(Vector3 expected, Vector3 actual)
        {
            // Compares within 0.01 units, since positions and Euler angles come out of float math.
            Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"expected {expected}, got {actual}");
        }

        [Fact]
        public void WorldsAreCreatedFoundAndClosedAndTheirCamerasJoinTheStackBySort()
        {
            List<Camera> stack = Stack();
            World first = Client.Game.CreateWorld<FirstWorld>();
            World second = Client.Game.CreateWorld(typeof(SecondWorld));
            Camera firstCamera = first.camera, effect = new GameObject("effect").AddComponent<Camera>(), low = new GameObject("low").AddComponent<Camera>();
            // Global cameras take a sort value, either a CameraSort member or a plain int. The
            // stack is ordered by sort, so low with sort 1 comes before the first world's camera,
            // and the second world's camera comes before the Effect2D one.
            Client.Game.AddGlobalCamera(CameraSort.Effect2D, effect);
            Client.Game.AddGlobalCamera(1, low);

            Assert.Same(first, Client.Game.GetWorld("FirstWorld"));
            Assert.Same(second, Client.Game.GetWorld<SecondWorld>());
            // Creating FirstWorld again returns the open instance.
            Assert.Same(first, Client.Game.CreateWorld<FirstWorld>());
            Assert.True(firstCamera != null);
            Assert.True(stack.IndexOf(low) < stack.IndexOf(firstCamera));
            Assert.True(stack.IndexOf(second.camera) < stack.IndexOf(effect));
            // A world's camera joins the stack as an Overlay camera.
            Assert.Equal(CameraRenderType.Overlay, firstCamera.GetUniversalAdditionalCameraData().renderType);

            Camera removed = second.camera;
            second.RemoveCamera(removed); // a camera the world removes stays out when the stack is built again
            Camera replacing = new GameObject("effect2").AddComponent<Camera>();
            Client.Game.AddGlobalCamera(CameraSort.Effect2D, replacing);
            Assert.DoesNotContain(removed, stack);
            // By the time the Gm camera is added, the earlier Effect2D camera has been destroyed
            // and dropped from the stack, and the new Effect2D camera sorts before gm.
            Camera gm = new GameObject("gm").AddComponent<Camera>();
            Client.Game.AddGlobalCamera(CameraSort.Gm, gm);
            Assert.True(effect == null);
            Assert.DoesNotContain(effect, stack);
            Assert.True(stack.IndexOf(replacing) < stack.IndexOf(gm));

            Client.Game.RemoveGlobalCamera(replacing);
            Client.Game.RemoveGlobalCamera(low);
            Client.Game.RemoveGlobalCamera(gm);
            // An unknown name is ignored, and closing a world destroys its camera and takes it out
            // of the stack.
            Client.Game.CloseWorld("FirstWorld");
            Client.Game.CloseWorld("NoSuchWorld");
            Client.Game.CloseWorld("SecondWorld");
            Assert.Null(Client.Game.GetWorld("FirstWorld"));
            Assert.Null(Client.Game.GetWorld("NoSuchWorld"));
            Assert.True(firstCamera == null);
            Assert.DoesNotContain(firstCamera, stack);
            Assert.DoesNotContain(replacing, stack);
            // removed was only taken out of the stack, not destroyed, so the test destroys its
            // object itself.
            Object.Destroy(removed.gameObject);
        }

        [Fact]
        public void EmptySceneClosesTheSubGameWorldAndClearsTheViewsThenAWorldIsEnteredAgain()
        {
            List<Camera> stack = Stack();
            MainWorld main = Client.Game.CreateWorld<MainWorld>();
            Entity kept = main.NewEntity();
            World space = Client.Game.CreateWorld<SpaceWorld>();
            Camera spaceCamera = space.camera;
            Entity gone = space.NewEntity();
            Client.Window.GetOrOpen<LoadingWindow>();

            // Closes SpaceWorld with its entity and camera and clears the open windows, but leaves
            // MainWorld with its entity and its camera in the stack.
            Client.Game.EntrySubEmptyScene();
            Assert.Null(Client.Game.GetWorld("SpaceWorld"));
            Assert.Null(space.GetEntity(gone.guid));
            Assert.DoesNotContain(spaceCamera, stack);
            Assert.Null(Client.Window.GetView<LoadingWindow>());
            Assert.Same(kept, main.GetEntity(kept.guid));
            Assert.Contains(main.camera, stack);

            // CreateWorld returns the open MainWorld, and the following UnloadSubGame calls its
            // Reload once.
            Assert.Same(main, Client.Game.CreateWorld<MainWorld>());
            Client.Game.UnloadSubGame();
            Assert.Equal(1, main.reloads);
            Client.Game.CloseWorld("MainWorld");

            Client.Game.LoadSubGame(0, typeof(SubGameEntry).FullName + ".Entry"); // the world the entry makes keeps its entity
            Assert.Same(SubGameEntry.made, Client.Game.GetWorld("SubGameWorld").GetEntity(SubGameEntry.made.guid));
            Client.Game.UnloadSubGame();
            Client.Game.CloseWorld("SubGameWorld");
        }

        [Fact]
        public void EntitiesAndComponentsAreAddedFoundAndRemovedEachAwakenedOnceWithItsData()
        {
            World world = Client.Game.CreateWorld<EntityWorld>();
            FSMComponent fsm = new FSMComponent();
            // The entity gets id 7 and the FSM component, whose entry then points back to the
            // entity.
            Entity entity = world.NewEntity(7, fsm);
            Assert.Same(entity, world.GetEntity(7));
            Assert.Same(entity, fsm.entry.entity);

            // Given a prefab path, AddComponent instantiates it and applies position, rotation in
            // Euler degrees and scale; the instance carries an EntityContext pointing to the
            // entity.
            TransformComponent transform = entity.AddComponent<TransformComponent>("Resources/Actor.prefab", new Vector3(1, 0, 2), new Vector3(0, 90, 0), Vector3.one * 2);
            GameObject actor = transform.gameObject;
            Assert.Equal("Actor(Clone)", actor.name);
            Assert.Same(entity, actor.GetComponent<EntityContext>().entity);
            AssertNear(new Vector3(1, 0, 2), transform.position);
            AssertNear(new Vector3(0, 90, 0), transform.rotation);
            AssertNear(Vector3.one * 2, transform.scale);
            // A second AddComponent of the same type returns the existing component and keeps its
            // object, so the new GameObject named other is not taken.
            Assert.Same(transform, entity.AddComponent<TransformComponent>(new GameObject("other")));
            Assert.Same(actor, transform.gameObject);
            // Two components: the FSM passed to NewEntity and the transform.
            Assert.Equal(2, entity.GetComponents().Length);

            Assert.Null(entity.GetComponent<LookAtEntityComponent>());
            // DestroyComponent returns false when the entity has no such component, and destroying
            // the transform also destroys its instantiated object.
            Assert.False(entity.DestroyComponent<LookAtEntityComponent>());
            Assert.True(entity.DestroyComponent<TransformComponent>());
            Assert.Null(entity.GetComponent<TransformComponent>());
            Assert.True(actor == null);

            // Removing the entity leaves the FSM with no current state.
            world.RemoveEntity(7);
            Assert.Null(world.GetEntity(7));
            Assert.Null(fsm.entry.current);
            Client.Game.CloseWorld("EntityWorld");
        }

        [Fact]
        public void StatesRegisterByInstanceAndByTypeSwitchAndUnregister()
        {
            World world = Client.Game.CreateWorld<EntityWorld>();
            Entity entity = world.NewEntity();
            TransformComponent transform = entity.AddComponent<TransformComponent>("Resources/Actor.prefab");
            // States come as a type or as an instance: a type's state is named after the type, an
            // instance by its constructor argument, so both HasState("Run") and Switch<RunState>
            // find it.
            FSMComponent fsm = entity.AddComponent<FSMComponent>(typeof(NoneState), new RunState("Run"));
            Animator animator = transform.gameObject.GetComponentInChildren<Animator>();

            Assert.Equal("NoneState", fsm.GetState<NoneState>().name);
            Assert.True(fsm.HasState("Run"));
            // Each switch sets the animator bool named after the new state and clears the previous
            // state's bool.
            Assert.True(fsm.Switch<RunState>());
            Assert.True(animator.GetBool("Run"));
            Assert.True(fsm.Switch<NoneState>());
            Assert.False(animator.GetBool("Run"));
            Assert.True(animator.GetBool("NoneState"));
            // Switching to the state that is already current returns false.
            Assert.False(fsm.Switch<NoneState>());

            // Unregistering a state that is not current leaves the current NoneState in place.
            fsm.Unregister<RunState>();
            Assert.False(fsm.HasState<RunState>());
            Assert.False(fsm.Switch<RunState>());
            Assert.IsType<NoneState>(fsm.entry.current);
            // Register returns the new state, or null when that type is already registered.
            Assert.NotNull(fsm.Register<RunState>());
            Assert.Null(fsm.Register<RunState>());
            Assert.Equal("RunState", fsm.GetState(typeof(RunState)).name);
            Client.Game.CloseWorld("EntityWorld");
        }

        [Fact]
        public void KeysMoveTheEntityThroughItsStatesAndTheCameraFollows()
        {
            World world = Client.Game.CreateWorld<EntityWorld>();
            Camera camera = new GameObject("FollowCamera").AddComponent<Camera>();
            Entity entity = world.NewEntity();
            TransformComponent transform = entity.AddComponent<TransformComponent>("Resources/Actor.prefab");
            FSMComponent fsm = entity.AddComponent<FSMComponent>(typeof(NoneState), typeof(RunState));
            entity.AddComponent<InputLinstenerComponent>(camera);
            LookAtEntityComponent look = entity.AddComponent<LookAtEntityComponent>(camera);
            // The follow offset starts at (0, 2, -4) from the entity.
            Vector3 offset = look.offset;
            AssertNear(new Vector3(0, 2, -4), offset);
            try
            {
                // Holding W for 60 frames switches to RunState and moves the actor to z 2, and the
                // camera sits at the actor's position plus the offset.
                Input.SetKey(KeyCode.W, true);
                Player.Frames(60);
                Assert.IsType<RunState>(fsm.entry.current);
                AssertNear(new Vector3(0, 0, 2), transform.position);
                AssertNear(transform.position + offset, camera.transform.position);
            }
            finally
            {
                Input.SetKey(KeyCode.W, false);
            }
            Player.Frames(1);
            // One frame after W is released the FSM is back in NoneState.
            Assert.IsType<NoneState>(fsm.entry.current);

            Client.Game.CloseWorld("EntityWorld");
            // A frame passes after closing the world before the test destroys the camera it made.
            Player.Frames(1);
            Object.Destroy(camera.gameObject);
        }

        [Fact]
        public void CameraCtrlMovesRotatesAndZoomsTheMainCameraAndThePenLeavesIt()
        {
            // Stack is called for its reset of worlds and sub-game; its result only feeds the null
            // check ahead of reading Camera.main.
            Camera main = Stack() != null ? Camera.main : null;
            GameObject function = new GameObject("Function");
            // The object Function holds Image children named move, rotate, scale and pen, whose
            // sprites switch when the mode changes; the selected mode's icon ends in _1.
            foreach (string name in new[] { "move", "rotate", "scale", "pen" })
            {
                new GameObject(name).AddComponent<Image>().transform.SetParent(function.transform);
            }
            // Start state: 10 units back on z, no rotation and a field of view of 30.
            main.transform.position = new Vector3(0, 0, -10);
            main.transform.rotation = Quaternion.identity;
            main.fieldOfView = 30;
            Image Button(string name) => function.transform.Find(name).GetComponent<Image>();
            // Moves the mouse by the given pixels and runs one frame, so the change is read while
            // Mouse0 is held.
            void Drag(float x, float y)
            {
                Input.mousePosition += new Vector3(x, y);
                Player.Frames(1);
            }

            CameraCtrl ctrl = CameraCtrl.instance;
            try
            {
                ctrl.SetControllrtType(ControllerState.Move);
                Assert.Equal("icon_Move_1", Button("move").sprite.name);
                Assert.Equal("icon_Spin", Button("rotate").sprite.name);
                Input.SetKey(KeyCode.Mouse0, true);
                // A zero drag first sets the starting mouse position; the 100-pixel drag then
                // moves the camera 2 units left, to (-2, 0, -10).
                Drag(0, 0);
                Drag(100, 0);
                AssertNear(new Vector3(-2, 0, -10), main.transform.position);

                ctrl.SetControllrtType(ControllerState.Rotate);
                // In Rotate, a 45-pixel horizontal drag turns the yaw to 90 degrees about the
                // origin and keeps the camera's distance from it.
                Drag(45, 0);
                Assert.Equal(90f, main.transform.rotation.eulerAngles.y, 1);
                Assert.Equal(Vector3.Distance(Vector3.zero, new Vector3(-2, 0, -10)), main.transform.position.magnitude, 2);

                ctrl.SetControllrtType(ControllerState.Scale);
                // In Scale, a 50-pixel upward drag lowers the field of view from 30 to 25.
                Drag(0, 50);
                Assert.Equal(25f, main.fieldOfView, 2);

                // In Pen mode, drags leave the position and field of view unchanged; the pen icon
                // takes its _1 sprite and move returns to the plain one.
                ctrl.SetControllrtType(ControllerState.Pen);
                Assert.Equal(ControllerState.Pen, ctrl.state);
                Assert.Equal("icon_Brush_1", Button("pen").sprite.name);
                Assert.Equal("icon_Move", Button("move").sprite.name);
                Vector3 position = main.transform.position;
                Drag(30, 30);
                Assert.Equal(position, main.transform.position);
                Assert.Equal(25f, main.fieldOfView, 2);

                GameObject target = new GameObject("target");
                target.transform.position = new Vector3(3, 0, 0);
                // With a target set, a vertical drag in Rotate pitches the camera about the target
                // at (3, 0, 0) and keeps its distance to it.
                ctrl.SetTarget(target);
                ctrl.SetControllrtType(ControllerState.Rotate);
                float distance = Vector3.Distance(target.transform.position, position);
                Drag(0, 10); // the pitch turns about the target
                Assert.NotEqual(position, main.transform.position);
                Assert.Equal(distance, Vector3.Distance(target.transform.position, main.transform.position), 2);
                Object.Destroy(target);
            }
            finally
            {
                Input.SetKey(KeyCode.Mouse0, false);
            }
            Object.Destroy(function);
        }
    }
}
