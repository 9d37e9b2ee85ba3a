/*
 * Exercises the shared event bus on Client.Events, the typed and GameEventArgs forms of events,
 * and the Cache, Datable and Language services. The bus is global and outlives each test, so every
 * test clears or unregisters the names it used before it ends. Nested types stand in for game
 * code: an EventArgsData for typed notifies, a GameEventArgs for the subscribe and execute path,
 * an IEventHandle that records what it hears, and an IDatable that the Datable service loads from
 * JSON.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ElsaFen;
using ElsaFen.Datable;
using ElsaFen.Event;
using ElsaFen.Subscribes;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>Client.Events, GameEventArgs, Client.Cache, Client.Datable and Client.Language.</summary>
    public class EventsAndDataTests
    {
        /// <summary>
        /// Initialize stores the first value given to Create as value; typed registrations are kept
        /// under the type name, which is why the test clears nameof(Scored).
        /// </summary>
        public sealed class Scored : EventArgsData<Scored>
        {
            public override void Initialize(params object[] dataList)
            {
                value = dataList[0];
            }
        }

        public sealed class Ping : GameEventArgs<Ping>
        {
        }

        /// <summary>An event handler type of the game's own, next to the framework's dispatcher.</summary>
        public sealed class RecordingHandle : IEventHandle
        {
            /// <summary>
            /// The test subscribes by type and holds no instance of this handler, so what it hears
            /// is recorded in a static list that the test clears first.
            /// </summary>
            public static readonly List<string> notified = new List<string>();

            public void Notify(string evtName, object evtData) => notified.Add(evtName + "=" + evtData);
            /// <summary>
            /// Only Notify matters for the test; the other members are empty because the bus is
            /// only expected to forward notifies to a subscribed handler.
            /// </summary>
            public void Register(string eventName, bool isOnce, Action<object> callback) { }
            public void Unregister(string eventName, Action<object> callback) { }
            public void Clear(string evtName) { }
            public void Dispose() { }
        }

        /// <summary>A data table, read from Resources/ItemTable.json.</summary>
        public sealed class ItemTable : IDatable
        {
            public string name { get; set; }
            public List<string> items;
            /// <summary>
            /// Set by Dispose so the test can see that Remove disposed of the table.
            /// </summary>
            public bool disposed;

            public void Dispose() => disposed = true;
        }

        /// <summary>
        /// A Register callback fires on every notify and a Once callback only on the first; a
        /// callback without a parameter fires the same way. The calls are sorted because their
        /// order across callbacks is not what is being checked.
        /// </summary>
        [Fact]
        public void RegisterKeepsFiringOnceFiresOnceAndOtherNamesAreNotReached()
        {
            var calls = new List<string>();
            Client.Events.Register("score", data => calls.Add("register:" + data));
            Client.Events.Register("score", () => calls.Add("plain"));
            Client.Events.Once("score", data => calls.Add("once:" + data));
            Client.Events.Register("other", data => calls.Add("other"));
            Client.Events.Notify("score", 1);
            Client.Events.Notify("score", 2);
            // A name that has no listeners must be notified without error and without reaching the
            // other listeners.
            Client.Events.Notify("nobody listens", 3);
            calls.Sort(StringComparer.Ordinal);
            Assert.Equal(new[] { "once:1", "plain", "plain", "register:1", "register:2" }, calls);
            Client.Events.Clear("score");
            Client.Events.Clear("other");
        }

        /// <summary>
        /// Unregister removes only the given delegate, by reference; Clear(name) empties one name,
        /// and Clear() empties all names while the bus still takes new registrations.
        /// </summary>
        [Fact]
        public void UnregisterRemovesExactlyThatCallbackAndClearEmptiesNamesButKeepsTheBus()
        {
            var calls = new List<string>();
            Action first = () => calls.Add("first"), second = () => calls.Add("second");
            Action<object> withData = data => calls.Add("data");
            Client.Events.Register("tick", first);
            Client.Events.Register("tick", second);
            Client.Events.Register("tick", withData);
            Client.Events.Unregister("tick", first);
            Client.Events.Unregister("tick", withData);
            Client.Events.Notify("tick");
            Assert.Equal(new[] { "second" }, calls);

            Client.Events.Register("tock", first);
            Client.Events.Clear("tick");
            Client.Events.Notify("tick");
            Client.Events.Notify("tock");
            Assert.Equal(new[] { "second", "first" }, calls);

            Client.Events.Clear();
            Client.Events.Notify("tock");
            Client.Events.Register("tock", second);
            Client.Events.Notify("tock");
            Assert.Equal(new[] { "second", "first", "second" }, calls);
            Client.Events.Clear("tock");

            Action<object> leaving = null; // a callback that unregisters itself while the event runs
            leaving = data => { calls.Add("leaving"); Client.Events.Unregister("tock", leaving); };
            Client.Events.Register("tock", first);
            Client.Events.Register("tock", leaving);
            Client.Events.Notify("tock");
            Client.Events.Notify("tock");
            // The callback that unregisters itself runs only once, while first still runs on both
            // notifies, so removal during dispatch must not skip or break the other callback.
            Assert.Equal(new[] { "second", "first", "second", "leaving", "first", "first" }, calls);
            Client.Events.Clear("tock");
        }

        [Fact]
        public void TypedNotifyReachesTypedRegistrations()
        {
            object received = null;
            int plain = 0;
            Client.Events.Register<Scored>(args => received = args.value);
            Client.Events.Register<Scored>(() => plain++);
            // Create passes 7 and then 8 to Initialize, so received ends at 8 and the
            // parameterless callback has counted 2 calls.
            Client.Events.Notify(Scored.Create(7));
            Client.Events.Notify(Scored.Create(8));
            Assert.Equal(8, received);
            Assert.Equal(2, plain);
            Client.Events.Clear(nameof(Scored));
        }

        [Fact]
        public void SubscribedHandlerTypesHearNotifiesUntilUnsubscribed()
        {
            RecordingHandle.notified.Clear();
            Client.Events.Subscribe<RecordingHandle>();
            // Only the notifies sent while the handler type is subscribed reach it; the one sent
            // after Unsubscribe is missing from the list.
            Client.Events.Notify("door", "open");
            Client.Events.Unsubscribe<RecordingHandle>();
            Client.Events.Notify("door", "shut");
            Client.Events.Subscribe(typeof(RecordingHandle));
            Client.Events.Notify("door", "again");
            Client.Events.Unsubscribe(typeof(RecordingHandle));
            Assert.Equal(new[] { "door=open", "door=again" }, RecordingHandle.notified);
        }

        [Fact]
        public void GameEventArgsSubscribersGetTheEventAndItsDataUntilUnsubscribed()
        {
            var received = new List<string>();
            // GetEventData picks a value by its type, so the data "a" and 1 give "a1".
            Action<Ping> callback = ping => received.Add(ping.GetEventData<string>() + ping.GetEventData<int>());
            // After Unsubscribe the same callback receives nothing, so "b2" never appears.
            Ping.Subscribe(callback);
            Ping.ExecuteSubscribe("a", 1);
            Ping.Unsubscribe(callback);
            Ping.ExecuteSubscribe("b", 2);
            Assert.Equal(new[] { "a1" }, received);

            Action<Ping> leaving = null; // a subscriber that unsubscribes itself while handling the event
            leaving = ping => { received.Add("leaving"); Ping.Unsubscribe(leaving); };
            Ping.Subscribe(leaving);
            Ping.Subscribe(callback);
            // The self-removing subscriber runs once for "c", and the other subscriber still gets
            // both events.
            Ping.ExecuteSubscribe("c", 3);
            Ping.ExecuteSubscribe("d", 4);
            Ping.Unsubscribe(callback);
            Assert.Equal(new[] { "a1", "leaving", "c3", "d4" }, received);
        }

        [Fact]
        public void ApplicationQuitNotifiesAppQuit()
        {
            Player.Initialize();
            Player.Frames(1);
            int quits = 0;
            Action onQuit = () => quits++;
            Client.Events.Register("APP_QUIT", onQuit);
            // Application.Quit on the test player is expected to send APP_QUIT exactly once.
            Application.Quit();
            Client.Events.Unregister("APP_QUIT", onQuit);
            typeof(EngineLoop).GetProperty(nameof(EngineLoop.quitRequested)).SetValue(null, false); // the other tests go on playing
            Assert.Equal(1, quits);
        }

        [Fact]
        public void CacheTakesAnItemOutByNameOrPredicateOnce()
        {
            var sword = new ItemTable { name = "sword" };
            var shield = new ItemTable { name = "shield" };
            Client.Cache.Enqueue(sword);
            Client.Cache.Enqueue(shield);
            // Dequeue by name hands out the very same object once; a second try under that name
            // finds nothing.
            Assert.True(Client.Cache.TryDequeue("sword", out ItemTable taken));
            Assert.Same(sword, taken);
            Assert.False(Client.Cache.TryDequeue("sword", out taken));
            Assert.True(Client.Cache.TryDequeue<ItemTable>(x => x.name.StartsWith("sh"), out taken));
            Assert.Same(shield, taken);
            // A failed predicate dequeue sets the out value to null.
            Assert.False(Client.Cache.TryDequeue<ItemTable>(x => x.name.StartsWith("sh"), out taken));
            Assert.Null(taken);
        }

        [Fact]
        public void DatableLoadsATableOnceUntilRemoved()
        {
            // Without a name, the table is loaded under its type name and filled from JSON.
            ItemTable table = Client.Datable.GetDatable<ItemTable>();
            Assert.Equal(new[] { "sword", "shield" }, table.items);
            // Asking again by name returns the cached instance and does not load it again.
            Assert.Same(table, Client.Datable.GetDatable<ItemTable>(nameof(ItemTable)));
            // Removing disposes of the cached table, and the next Get builds a new instance.
            Client.Datable.Remove<ItemTable>();
            Assert.True(table.disposed);
            ItemTable again = Client.Datable.GetDatable<ItemTable>();
            Assert.NotSame(table, again);
            Client.Datable.Remove<ItemTable>(nameof(ItemTable));
            Assert.True(again.disposed);
            // A name with no table behind it returns null.
            Assert.Null(Client.Datable.GetDatable<ItemTable>("NoSuchTable"));
        }

        [Fact]
        public void UserCacheDataIsKeptOnDisk()
        {
            // A fresh GUID makes sure the file check cannot pass on a value left behind by an
            // earlier run.
            string value = Guid.NewGuid().ToString("N");
            Client.Datable.UpdateUserCacheData("lastServer", value);
            Assert.Equal(value, Client.Datable.GetUserCacheData("lastServer"));
            // The value is written to PlayerPrefs.json under persistentDataPath, not only kept in
            // memory.
            Assert.Contains(value, File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));
            // A key that was never set reads as an empty string rather than null.
            Assert.Equal(string.Empty, Client.Datable.GetUserCacheData("neverSet"));
        }

        [Fact]
        public void LanguageOptionsSwitchTheLanguageOfGet()
        {
            try
            {
                // Options takes the name of a LanguageTypeData value and stores its number in
                // PlayerPrefs under LanguageType.
                Client.Language.Options("CHINESE_SIMPLIFIED");
                Assert.Equal("确定", Client.Language.Get(1));
                Assert.Equal((int)LanguageTypeData.CHINESE_SIMPLIFIED, PlayerPrefs.GetInt("LanguageType", -1));
                Client.Language.Options("ENGLISH");
                Assert.Equal("Cancel", Client.Language.Get(2));
                // An unknown language name leaves the English texts in place, and an unknown text
                // id gives an empty string.
                Client.Language.Options("KLINGON");
                Assert.Equal("OK", Client.Language.Get(1));
                Assert.Equal(string.Empty, Client.Language.Get(999));
            }
            finally
            {
                // The language is global, so English is set again even when an assertion above
                // fails.
                Client.Language.Options("ENGLISH");
            }
        }
    }
}
