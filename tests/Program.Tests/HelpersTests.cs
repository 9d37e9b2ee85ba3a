/*
 * Tests for the ElsaFen helper layer, each a self-contained scenario that drives a helper and
 * asserts the observable result. Nested fixtures supply what the helpers consume: Config
 * subclasses bound to files by PathOptions, a SwitchNode that logs its own name, and an IJob that
 * logs when run. Captured redirects Console.Out so logger output can be compared as one string.
 * Tests that need frames or time to pass (async setters, TimeWheel) pump the player with
 * Player.RunUntil or Player.Frames instead of sleeping.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ElsaFen;
using ElsaFen.Execute;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Unity.Jobs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    /// <summary>ElsaFen's helpers: Config, Console, Varable, the extensions, ZJson, TimeWheel, Switcher, UnsafeRunnable, QueryDataList.</summary>
    public class HelpersTests
    {
        /// <summary>
        /// A config stored as JSON; the test writes its file before the first read of instance, so
        /// the value loaded is the one written.
        /// </summary>
        [PathOptions("settings/SavedSettings.json", PathOptions.Localtion.File)]
        public class SavedSettings : Config<SavedSettings>
        {
            public int volume;
        }

        /// <summary>A config kept in its own text form (not JSON): "key=value".</summary>
        [PathOptions("settings/KeyValueSettings.json", PathOptions.Localtion.File)]
        public class KeyValueSettings : Config<KeyValueSettings>, ISerializeble
        {
            /// <summary>
            /// Both fields are filled from one "key=value" text; in the test "lang=en" gives key
            /// "lang" and value "en".
            /// </summary>
            public string key;
            public string value;

            /// <summary>
            /// Splits on every '=' and assigns the first two parts, then reports success only when
            /// exactly two parts came out, so "a=b=c" returns false.
            /// </summary>
            public bool Deserialized(string text)
            {
                string[] parts = text.Split('=');
                (key, value) = (parts[0], parts[1]);
                return parts.Length == 2;
            }

            /// <summary>
            /// The inverse of Deserialized, which is why saving a value of "zh" under key "lang"
            /// writes exactly "lang=zh".
            /// </summary>
            public string Serialized() => key + "=" + value;
        }

        /// <summary>
        /// No test writes this config's file, so loading it yields no instance, as asserted at the
        /// end of the config test.
        /// </summary>
        [PathOptions("settings/NeverWritten.json", PathOptions.Localtion.File)]
        public class NeverWritten : Config<NeverWritten>
        {
        }

        /// <summary>
        /// A switch node whose test defaults to true: with no test set, Excuted logs its name and
        /// returns true, which makes it usable as a leaf that just records being reached.
        /// </summary>
        private sealed class Check : SwitchNode
        {
            public Func<bool> test;
            public List<string> log;

            public override bool Excuted()
            {
                log.Add(name);
                return test == null || test();
            }
        }

        /// <summary>
        /// A job that only appends its name, so the log's order shows the order in which
        /// UnsafeRunnable ran the queued jobs.
        /// </summary>
        private sealed class Job : IJob
        {
            public List<string> log;
            public string name;

            public void Execute() => log.Add(name);
        }

        /// <summary>
        /// Runs write with Console.Out replaced by a StringWriter and returns what was written,
        /// with carriage returns removed so the expected strings hold on any platform's newline.
        /// </summary>
        private static string Captured(Action write)
        {
            TextWriter original = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                write();
            }
            finally
            {
                // Restored in finally so that a throwing write cannot leave Console.Out redirected
                // for later tests.
                Console.SetOut(original);
            }
            return writer.ToString().Replace("\r", "");
        }

        [Fact]
        public void ConfigSavesWhereItLoadsFromInJsonOrItsOwnForm()
        {
            // The file is written under its bare name, and reading instance afterwards yields
            // volume 3; Save followed by Load then round-trips the changed value 7.
            Client.File.WriterData("SavedSettings.json", "{\"volume\":3}".GetBytes());
            Assert.Equal(3, SavedSettings.instance.volume);
            SavedSettings.instance.volume = 7;
            SavedSettings.Save();
            Assert.Equal(7, SavedSettings.Load().volume);

            // A config implementing ISerializeble is read and written through its own Deserialized
            // and Serialized, so the file holds "lang=zh" rather than JSON after saving.
            Client.File.WriterData("KeyValueSettings.json", "lang=en".GetBytes());
            Assert.Equal("en", KeyValueSettings.instance.value);
            KeyValueSettings.instance.value = "zh";
            KeyValueSettings.Save();
            Assert.Equal("lang=zh", Client.File.ReadData("KeyValueSettings.json").GetString());
            Assert.Equal("zh", KeyValueSettings.Load().value);

            Assert.Null(NeverWritten.instance);
        }

        [Fact]
        public void AppConfigHelpersBuildAddressesAndPaths()
        {
            // Known service names resolve to a loopback address, while an unknown name throws.
            Assert.StartsWith("http://127.0.0.1:", AppConfig.GetServiceAddress("webapi"));
            Assert.Throws<Exception>(() => AppConfig.GetServiceAddress("nosuchservice"));
            // The hotfix base URL is the address of the first AssetsUrl entry that is switched on;
            // module file lists are then expected under its window folder.
            string assets = AppConfig.instance.hotfixOptions.AssetsUrl.Find(x => x.isOn).address;
            Assert.Equal(assets + "/window/main_files.data", AppConfig.GetHotfixAssetPath(AppConfig.GetModuleFileListName("main")));
            // Local files live under the persistent data path and the bucket name, named by the
            // MD5 of the file name rather than the name itself.
            Assert.Equal(Application.persistentDataPath + "/" + AppConfig.instance.gameOptions.bucket_name + "/window/" + "vfs.ini".GetMd5() + ".data",
                AppConfig.GetLocalFilePath("vfs.ini"));
        }

        [Fact]
        public void ConsoleAndTemplateLoggerWriteTheirMessages()
        {
            string log = Captured(() =>
            {
                Client.Console.WriteLine("a", 1);
                Client.Console.WriteLineFormat("{0}+{1}", 2, 3);
                Client.Console.WriteError("broken");
                Client.Console.WriteErrorFormat("code {0}", 5);
                Client.Console.WriterWarning("careful", "twice");
                Client.Console.WriterWarningFormat("{0}!", "w");
                TemplateLogger.Log("hi {0} {1}", "#ff0000", "bob", 2);
                TemplateLogger.LogError("bad {0}", 9);
                TemplateLogger.Log("hi {0}.{1}", "#ff0000", "bob", null);
                TemplateLogger.LogError("bad {0}.", null);
            });
            // Console.WriteLine joins its arguments with commas behind "[INFO] "; errors and
            // warnings gain both a level tag and a prefix. TemplateLogger.Log wraps the formatted
            // text in a color tag with the given color, and a null argument renders as empty, so
            // "hi {0}.{1}" with "bob" and null gives "hi bob.".
            Assert.Equal("[INFO] a,1\n[INFO] 2+3\nError: [ERROR] broken\nError: [ERROR] code 5\nWarning: [WARNING] careful,twice\n"
                + "Warning: [WARNING] w!\n<color=#ff0000>hi bob 2</color>\nError: bad 9\n<color=#ff0000>hi bob.</color>\nError: bad .\n", log);
        }

        [Fact]
        public void VarablesNotifyChangesAndStayWithinTheirBounds()
        {
            var seen = new List<int>();
            // Starts one below int.MaxValue so the first addition overflows: MaxValue - 1 + 5
            // saturates to MaxValue instead of wrapping.
            var number = new IntVarable(int.MaxValue - 1);
            // The callback receives every assigned value; seen ends with MaxValue twice, so it
            // also fires when an assignment leaves the value unchanged.
            number.Register(seen.Add);
            number.value = number + (IntVarable)5;
            Assert.Equal(int.MaxValue, (int)number);
            // MaxValue * 2 saturates to MaxValue as well.
            number.value = number * (IntVarable)2;
            Assert.Equal(int.MaxValue, (int)number);
            number.value = -10;
            Assert.Equal(-5, (int)(number / (IntVarable)2));
            // -10 minus MaxValue, then minus MaxValue again, clamps at int.MinValue rather than
            // wrapping to a positive number.
            Assert.Equal(int.MinValue, (int)(number - (IntVarable)int.MaxValue - (IntVarable)int.MaxValue));
            Assert.Equal(-10, (int)number); // the operators leave their operands as they were
            Assert.Equal(new[] { int.MaxValue, int.MaxValue, -10 }, seen);

            // LongVarable clamps the same way: (MinValue + 1) - 10 gives MinValue, times -2 gives
            // MaxValue, and halving -MaxValue truncates toward zero to -(MaxValue / 2).
            var big = new LongVarable(long.MinValue + 1);
            Assert.Equal(long.MinValue, (long)(big - (LongVarable)10L));
            Assert.Equal(long.MaxValue, (long)(big * (LongVarable)(-2L)));
            Assert.Equal(-(long.MaxValue / 2), (long)(big / (LongVarable)2L));
            Assert.Equal(long.MinValue + 1, (long)big);

            var text = new StringVarable("ab");
            // String addition concatenates; subtraction removes every occurrence, so "abcab" minus
            // "ab" leaves "c".
            Assert.Equal("abcab", (string)(text + (StringVarable)"cab"));
            Assert.Equal("c", (string)(text + (StringVarable)"cab" - (StringVarable)"ab"));
            // Equality compares the held strings, and comparing a varable with null is false
            // rather than throwing.
            Assert.True(text == (StringVarable)"ab");
            Assert.False(text == null);
            Assert.True(text != null);
            Assert.False(new IntVarable(1) == null);
        }

        [Fact]
        public void StringExtensionsConvertJsonHashesAndColours()
        {
            // ToJson writes compact JSON with members in declaration order, which is what lets the
            // exact string comparison hold.
            string json = new { level = 3, name = "bob" }.ToJson();
            Assert.Equal("{\"level\":3,\"name\":\"bob\"}", json);
            Assert.Equal(3, json.GetJObject().Value<int>("level"));
            Assert.Equal("bob", json.Deserialied<Dictionary<string, object>>()["name"]);
            // TryGetJson returns false when the text does not fit the requested type, here a
            // string member that cannot become an int, and true on a match.
            Assert.True(json.TryGetJson(out Dictionary<string, int> _) == false);
            Assert.True("[1,2]".TryGetJson(out List<int> list));
            Assert.Equal(new[] { 1, 2 }, list);
            // Both hashes are lowercase hex of the UTF-8 text, checked against the standard
            // digests of "abc".
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", "abc".GetMd5());
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", "abc".Sha256());
            // Hex colors may start with "#" or "0x"; eight digits include alpha, and six digits
            // with "0x" give full alpha.
            Assert.Equal(new Color32(255, 0, 128, 64), "#FF008040".ToColor());
            Assert.Equal(new Color32(0, 255, 0, 255), "0x00ff00".ToColor());
            Assert.Equal(new Color[] { Color.white, Color.clear }, "0xffffff,#000000".ToColors());
            // Renders the text as a QR code sprite; only its shape and two known pixels are
            // checked.
            Sprite qr = "https://example.org".GenericSprite();
            Assert.Equal(qr.texture.width, qr.texture.height);
            // The texture is square, a whole multiple of 10 pixels wide and at least 210, so a
            // module edge falls on a multiple of the module size.
            Assert.Equal(0, qr.texture.width % 10);
            Assert.True(qr.texture.width >= 210);
            // GetPixel counts rows from the bottom, so height - 1 is the top row: the top-left
            // corner is white margin and a pixel 45 in from that corner is dark.
            Assert.Equal(Color.white, qr.texture.GetPixel(0, qr.texture.height - 1));
            Assert.Equal(Color.black, qr.texture.GetPixel(45, qr.texture.height - 46));
        }

        [Fact]
        public void GameObjectExtensionsWalkTheHierarchyAndMeasureBounds()
        {
            var root = new GameObject("root");
            // AsChildOf and AsPosition return the GameObject, which is what allows the chained
            // construction.
            var arm = new GameObject("arm").AsChildOf(root).AsPosition(new Vector3(2, 0, 0));
            var hand = new GameObject("hand").AsChildOf(arm.transform).AsPosition(new Vector3(-1, 4, 0));
            arm.AddComponent<MeshRenderer>();
            hand.AddComponent<MeshRenderer>();
            // FindChild takes a slash-separated path relative to the object and returns null when
            // any step is missing.
            Assert.Same(hand, root.FindChild("arm/hand"));
            Assert.Null(root.FindChild("leg"));
            Assert.Same(root, hand.FindParent("root"));
            Assert.Same(arm.GetComponent<MeshRenderer>(), hand.FindParentComponent<MeshRenderer>("arm"));
            Assert.Same(hand.GetComponent<MeshRenderer>(), root.FindChildComponent<MeshRenderer>("arm/hand"));
            // GetOrAddComponent adds once; the second call returns the same collider rather than
            // adding another.
            BoxCollider box = hand.GetOrAddComponent<BoxCollider>();
            Assert.Same(box, hand.GetOrAddedComponent<BoxCollider>());

            // The box is the union of the renderers below root; with empty meshes each renderer
            // contributes only its position, so the corners come from (2,0,0) and (-1,4,0).
            Bounds bounds = root.GetBoundingBox();
            Assert.Equal(new Vector3(-1, 0, 0), bounds.min);
            Assert.Equal(new Vector3(2, 4, 0), bounds.max);

            var camera = new GameObject("shot").AddComponent<Camera>();
            camera.transform.position = new Vector3(0, 0, -1);
            // Screenshot renders the given target at the requested size and names the texture
            // after it, then leaves the camera's position and target texture as they were before.
            Texture2D shot = camera.Screenshot(64, 32, root);
            Assert.Equal((64, 32, "root"), (shot.width, shot.height, shot.name));
            Assert.Equal(new Vector3(0, 0, -1), camera.transform.position);
            Assert.Null(camera.targetTexture);
            UnityEngine.Object.Destroy(root);
            UnityEngine.Object.Destroy(camera.gameObject);
        }

        [Fact]
        public void SpriteTextureAndTextSettersFillTheirComponents()
        {
            var image = new GameObject("image");
            image.AddComponent<Image>();
            var raw = new GameObject("raw");
            raw.AddComponent<RawImage>();
            var label = new GameObject("label");
            label.AddComponent<Text>();
            // The synchronous setters fill the component at once; SetSprite names the sprite after
            // the file without its extension.
            image.SetSprite("Resources/icon.png");
            raw.SetTexture2D("Resources/icon.png");
            label.SetText(42);
            Assert.Equal("icon", image.GetComponent<Image>().sprite.name);
            Assert.NotNull(raw.GetComponent<RawImage>().texture);
            Assert.Equal("42", label.GetComponent<Text>().text);

            image.GetComponent<Image>().sprite = null;
            raw.GetComponent<RawImage>().texture = null;
            // The async setters complete over later frames, so the test pumps frames until both
            // components are filled again.
            image.SetSpriteAsync("Resources/icon.png");
            raw.SetTexture2DAsync("Resources/photo.png");
            Player.RunUntil(() => image.GetComponent<Image>().sprite != null && raw.GetComponent<RawImage>().texture != null);
            UnityEngine.Object.Destroy(image);
            UnityEngine.Object.Destroy(raw);
            UnityEngine.Object.Destroy(label);
        }

        [Fact]
        public void MeshColliderSkinnedCombineAndTextureSave()
        {
            var body = new GameObject("body");
            var part = new GameObject("part").AsChildOf(body);
            var mesh = new Mesh();
            part.AddComponent<MeshRenderer>();
            part.AddComponent<MeshFilter>().sharedMesh = mesh;
            // GenericMeshCollider puts the collider on the child that owns the mesh, sharing that
            // mesh, and DestroyMeshCollider removes it again.
            MeshCollider collider = body.GenericMeshCollider();
            Assert.Same(mesh, collider.sharedMesh);
            Assert.Same(part, collider.gameObject);
            body.DestroyMeshCollider();
            Assert.Empty(body.GetComponentsInChildren<MeshCollider>());

            var avatar = new GameObject("avatar");
            foreach (string name in new[] { "head", "legs" })
            {
                var skin = new GameObject(name).AsChildOf(avatar).AddComponent<SkinnedMeshRenderer>();
                // Each source has two submeshes, one material and one bone, so combining two
                // sources is expected to give four submeshes and two materials.
                skin.sharedMesh = new Mesh { subMeshCount = 2, boneWeights = new[] { new BoneWeight { weight0 = 1 } } };
                skin.bones = new[] { new GameObject(name + "_bone").transform };
                skin.sharedMaterials = new[] { new Material(Shader.Find("Standard")) };
            }
            SkinnedMeshRenderer combined = avatar.Combine();
            Assert.Same(avatar, combined.gameObject);
            Assert.Equal(4, combined.sharedMesh.subMeshCount);
            Assert.Equal(2, combined.sharedMaterials.Length);
            // Bone indices are remapped into the combined bone list: each source used its own
            // index 0, and the second source's weights now point at index 1.
            Assert.Equal(new[] { 0, 0, 1, 1 }, Array.ConvertAll(combined.sharedMesh.boneWeights, w => w.boneIndex0));
            // Afterwards only the combined renderer on avatar stays enabled; the source renderers
            // are disabled, not destroyed.
            Assert.All(avatar.GetComponentsInChildren<SkinnedMeshRenderer>(), r => Assert.Equal(r == combined, r.enabled));

            // A unique temporary path, so the saved PNG can be checked for existence and deleted
            // without clashing with other runs.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            new Texture2D(4, 4).SaveTexture2D(path);
            Assert.True(File.Exists(path));
            File.Delete(path);
            UnityEngine.Object.Destroy(body);
            UnityEngine.Object.Destroy(avatar);
        }

        [Fact]
        public void ZJsonParsesToZDataAndTypesAndWritesJsonAndBson()
        {
            // Parses into a dynamic ZData tree: integers come back as long, arrays as object[],
            // and a missing member reads as null.
            dynamic data = ZJson.Parse("{\"level\":3,\"hero\":{\"title\":\"bob\"},\"tags\":[\"a\",\"b\"]}");
            Assert.Equal(3L, data.level);
            Assert.Equal("bob", data.hero.title);
            Assert.Equal(new object[] { "a", "b" }, (object[])data.tags);
            Assert.Null(data.missing);
            // Assigning through the dynamic tree changes it in place, and ToJson writes members
            // back in their original order.
            data.level = 4;
            data.hero.title = "ann";
            Assert.Equal("{\"level\":4,\"hero\":{\"title\":\"ann\"},\"tags\":[\"a\",\"b\"]}", ZJson.ToJson(data));
            Assert.Equal(4, ZJson.Parse<Dictionary<string, object>>("{\"level\":4}")["level"] is long l ? (int)l : -1);
            // The overloads taking a type or a generic argument bind the JSON to that type,
            // including ZData itself.
            Assert.Equal(new[] { 1, 2 }, (int[])ZJson.Parse("[1,2]", typeof(int[])));
            Assert.IsType<ZData>(ZJson.Parse<ZData>("{}"));
            Assert.Equal("[1]", ZJson.ToJson(new[] { 1 }));

            byte[] bson = ZJson.ToBytes(data);
            // A BSON document begins with its total length as a little-endian int32, so the first
            // four bytes must equal the array length.
            Assert.Equal(bson.Length, BitConverter.ToInt32(bson, 0));
#pragma warning disable CS0618
            // BsonReader is obsolete in Newtonsoft.Json, hence the suppressed warning; it reads
            // the bytes back to confirm they hold the modified tree.
            var read = (JObject)JToken.ReadFrom(new Newtonsoft.Json.Bson.BsonReader(new MemoryStream(bson)));
#pragma warning restore CS0618
            Assert.Equal("ann", (string)read["hero"]["title"]);
        }

        [Fact]
        public void TimeWheelRunsEachTaskOnceWhenDueUnlessCancelled()
        {
            var ran = new List<string>();
            float start = Time.realtimeSinceStartup;
            var times = new Dictionary<string, float>();
            // Delays are in milliseconds; the assertions allow each task to be late by up to 20
            // milliseconds.
            TimeWheel.instance.Subscribe(100, () => times["short"] = Time.realtimeSinceStartup - start);
            // This overload passes its last argument to the callback, so the callback records
            // under "long".
            TimeWheel.instance.Subscribe(3000, s => times[s] = Time.realtimeSinceStartup - start, "long");
            TimeWheel.TimingWheelCancelledToken token = TimeWheel.instance.Subscribe(200, () => times["cancelled"] = 0);
            // Disposing the token before the due time cancels the task, so "cancelled" must never
            // be recorded.
            token.Dispose();
            Player.RunUntil(() => times.ContainsKey("long"));
            // Ten more frames after the last task ran, so a task that fired twice or late would
            // still be seen.
            Player.Frames(10);
            Assert.InRange(times["short"], 0.099f, 0.12f);
            Assert.InRange(times["long"], 2.999f, 3.02f);
            Assert.False(times.ContainsKey("cancelled"));
        }

        [Fact]
        public void SwitcherFollowsTrueOrAndFalseBranches()
        {
            var log = new List<string>();
            bool raining = false, snowing = true;
            var stayIn = new Check { name = "stay in", log = log };
            var goOut = new Check { name = "go out", log = log };
            // When a node's test fails its or node is tried; if either passes, control goes to
            // trued, otherwise to falsed.
            var root = new Check { name = "raining", log = log, test = () => raining, trued = stayIn, falsed = goOut,
                or = new Check { name = "snowing", log = log, test = () => snowing } };
            var switcher = new Switcher { root = root };
            // First pass: raining is false and snowing true, so the log reads raining, snowing,
            // stay in; the second pass with snowing false ends at go out.
            switcher.Excuted();
            snowing = false;
            switcher.Excuted();
            Assert.Equal(new[] { "raining", "snowing", "stay in", "raining", "snowing", "go out" }, log);
        }

        [Fact]
        public void UnsafeRunnableRunsQueuedJobsInOrderAndQueryDataListKeepsOneValueAKey()
        {
            var log = new List<string>();
            var runnable = new UnsafeRunnable();
            // Execute only queues the jobs; the empty log proves nothing runs until DoRunning is
            // called.
            runnable.Execute(new Job { log = log, name = "first" });
            runnable.Execute(new Job { log = log, name = "second" });
            Assert.Empty(log);
            runnable.DoRunning();
            runnable.DoRunning();
            Assert.Equal(new[] { "first", "second" }, log);

            var query = new QueryDataList();
            query.SetData("page", 2);
            // A key can be set once: setting it again throws and the first value, 2, is kept.
            Assert.Throws<Exception>(() => query.SetData("page", 3));
            Assert.Equal(2, query.GetData<int>("page"));
            // A missing key yields the default of the requested type, null for string.
            Assert.Null(query.GetData<string>("missing"));
        }
    }
}
