/*
 * Exercises the avatar and drawing facades of Client against the test player. Avatar tests build a
 * group root, load prefab elements through SetAndLoad and then check names, visibility, export and
 * import, mesh combining and uploads. Drawing tests read the DrawingInstance singleton directly
 * and compare its layers through a compact text form. Player.Initialize runs in the constructor,
 * and Dispose leaves graffiti and runs frames so that the next test starts without an open drawing
 * or objects still waiting to be destroyed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using ElsaFen;
using ElsaFen.Avatar;
using ElsaFen.Execute;
using ElsaFen.Interface;
using ElsaFen.Transport;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>Client.Avatar and Client.Drawing (issue 15).</summary>
    public class AvatarDrawingTests : IDisposable
    {
        /// <summary>
        /// Only the upload test starts servers, so this stays null elsewhere and Dispose has to
        /// skip it then.
        /// </summary>
        private Servers.HttpServer servers;

        public AvatarDrawingTests()
        {
            Player.Initialize();
        }

        public void Dispose()
        {
            servers?.Dispose();
            // Leaving graffiti here keeps DrawingInstance.current from leaking into the next test,
            // because the drawing tests check it for null.
            Client.Drawing.ExitGraffiti();
            // Ten frames give destroys and pending loads started by the test the chance to finish
            // before the next test runs.
            Player.Frames(10);
        }

        /// <summary>
        /// An element without a name is expected to get the object name Element_ plus its number,
        /// as the first test asserts.
        /// </summary>
        private static ElementData Element(int element, string path, string name = null)
        {
            return new ElementData { element = element, path = path, name = name };
        }

        /// <summary>
        /// Loading is asynchronous, so the frames run until every listed element has a component; a
        /// path that never loads would keep RunUntil waiting.
        /// </summary>
        private static void SetAndLoad(params ElementData[] elements)
        {
            Client.Avatar.SetElementData(elements.ToList());
            Player.RunUntil(() => elements.All(e => Client.Avatar.GetElementComponent(e.element) != null));
        }

        /// <summary>
        /// The avatar root is named Avatar_ plus the group name, and the skeleton prefab is
        /// instantiated under it.
        /// </summary>
        [Fact]
        public void ElementsLoadUnderTheAvatarAndAreShownEnabledAndCleared()
        {
            Client.Avatar.Initialized(new AvatarOptions { groupName = "hero", skeleton = "Resources/Skeleton.prefab" });
            Assert.True(Client.Avatar.EnsureInitializedAvatarBuilded());
            Assert.True(Client.Avatar.EnsureAvatarBuildedGroupName("hero"));
            Assert.Null(Client.Avatar.GetElementData(1));
            // ShowInView is called before any element exists, and the test expects this to pass
            // without an exception.
            Client.Avatar.ShowInView(1);
            SetAndLoad(Element(1, "Resources/Hat.prefab", "hat"), Element(2, "Resources/Body.prefab"), Element(4, "Resources/Hat.prefab", "spare"));
            GameObject hat = Client.Avatar.GetElementComponent(1).gameObject, body = Client.Avatar.GetElementComponent(2).gameObject;
            Assert.Equal(("hat", "Element_2", "Avatar_hero"), (hat.name, body.name, hat.transform.parent.gameObject.name));
            Assert.Equal("spare", Client.Avatar.GetElementComponent(4).gameObject.name);
            Assert.NotNull(GameObject.Find("Avatar_hero/Skeleton(Clone)"));

            // The overload that takes a ParallelRunnable lets the test wait for completion through
            // the runnable's state instead of polling for the component.
            Client.Running.TryGetOrCreate("avatar-one", out ParallelRunnable one);
            Client.Avatar.SetElementData(one, Element(3, "Resources/Hat.prefab"));
            Player.RunUntil(() => one.state == RunState.Completed);
            Assert.Equal("Element_3", Client.Avatar.GetElementComponent(3).gameObject.name);

            Client.Avatar.DisableElement(1);
            Assert.False(hat.activeSelf || Client.Avatar.GetElementData(1).actived);
            Client.Avatar.EnableElement(1);
            Assert.True(hat.activeSelf && Client.Avatar.GetElementData(1).actived);
            // PreviewAsset(2) shows only element 2, so the hat goes inactive while the body stays
            // active.
            Client.Avatar.PreviewAsset(2);
            Assert.Equal((false, true), (hat.activeSelf, body.activeSelf));
            Client.Avatar.ShowInView(1);
            Assert.True(hat.activeSelf);

            Client.Avatar.ClearElement(1);
            // The object is gone only after a frame has passed, and the comparison with null uses
            // Unity's overloaded equality for a destroyed object.
            Player.Frames(1);
            Assert.True(hat == null);
            Assert.Null(Client.Avatar.GetElementData(1));
            Assert.Null(Client.Avatar.GetElementComponent(1));

            Client.Avatar.PlayAction("Wave");
            Assert.True(GameObject.Find("Skeleton(Clone)").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Wave"));
            // Asking for a different group name rebuilds the avatar: the data for element 2 is
            // dropped and a new Avatar_villain root holds the skeleton.
            Assert.True(Client.Avatar.EnsureAvatarBuildedGroupName("villain"));
            Assert.Null(Client.Avatar.GetElementData(2));
            Assert.NotNull(GameObject.Find("Avatar_villain/Skeleton(Clone)"));
        }

        /// <summary>
        /// The JSON of both element records is compared before export and after import, so every
        /// field, including the disabled state of element 2, has to survive the file round trip.
        /// </summary>
        [Fact]
        public void AnExportedConfigImportsTheSameElements()
        {
            Client.Avatar.Initialized(new AvatarOptions { groupName = "export" });
            SetAndLoad(Element(1, "Resources/Hat.prefab", "hat"), Element(2, "Resources/Body.prefab"));
            Client.Avatar.DisableElement(2);
            Client.Avatar.ExportConfig("export.json");
            string before = Newtonsoft.Json.JsonConvert.SerializeObject(new[] { Client.Avatar.GetElementData(1), Client.Avatar.GetElementData(2) });
            Client.Avatar.Initialized(new AvatarOptions { groupName = "export" });
            Assert.Null(Client.Avatar.GetElementData(1));
            // These frames let the cleared elements finish being destroyed before the import loads
            // them again.
            Player.Frames(10);

            Client.Avatar.ImportConfig("export.json");
            Player.RunUntil(() => Client.Avatar.GetElementComponent(1) != null && Client.Avatar.GetElementComponent(2) != null);
            Assert.Equal(before, Newtonsoft.Json.JsonConvert.SerializeObject(new[] { Client.Avatar.GetElementData(1), Client.Avatar.GetElementData(2) }));
            Assert.False(Client.Avatar.GetElementComponent(2).gameObject.activeSelf);
            // Importing a file that does not exist must leave the loaded elements in place.
            Client.Avatar.ImportConfig("missing.json");
            Assert.NotNull(Client.Avatar.GetElementData(1));
        }

        /// <summary>
        /// Initializing again and setting the same part straight away must load it again rather
        /// than be taken for a load that is already done.
        /// </summary>
        [Fact]
        public void APartSetAgainAtOnceAfterInitializedLoadsAgain()
        {
            Client.Avatar.Initialized(new AvatarOptions { groupName = "again" });
            SetAndLoad(Element(1, "Resources/Hat.prefab", "hat"));
            Client.Avatar.Initialized(new AvatarOptions { groupName = "again" });
            SetAndLoad(Element(1, "Resources/Hat.prefab", "hat"));
            Assert.Equal("hat", Client.Avatar.GetElementComponent(1).gameObject.name);

            // two parts load the same prefab at once and one is cleared before its load completes
            Player.Frames(10);
            Client.Avatar.SetElementData(new List<ElementData> { Element(2, "Resources/Hat.prefab", "cleared"), Element(3, "Resources/Hat.prefab", "kept") });
            // Element 2 is cleared while its load is still running; the two extra frames below
            // give any late completion time to overwrite or destroy element 3.
            Client.Avatar.ClearElement(2);
            Player.RunUntil(() => Client.Avatar.GetElementComponent(3) != null);
            Player.Frames(2);
            Assert.Equal("kept", Client.Avatar.GetElementComponent(3)?.gameObject.name);
        }

        /// <summary>
        /// Combining merges the elements' skinned meshes into one renderer on the avatar root and
        /// disables theirs. Example: a hat with 1 blend shape and a body with 2 give 2 submeshes
        /// and 3 blend shapes.
        /// </summary>
        [Fact]
        public void CombineMergesTheElementsSkinnedMeshesAndFaceActionsWeightTheirShapes()
        {
            Client.Avatar.Initialized(new AvatarOptions { groupName = "combine" });
            SetAndLoad(Element(1, "Resources/Hat.prefab"), Element(2, "Resources/Body.prefab"));
            SkinnedMeshRenderer hat = Client.Avatar.GetElementComponent(1).GetComponent<SkinnedMeshRenderer>();
            SkinnedMeshRenderer body = Client.Avatar.GetElementComponent(2).GetComponent<SkinnedMeshRenderer>();
            hat.sharedMesh = new Mesh { blendShapeCount = 1 };
            body.sharedMesh = new Mesh { blendShapeCount = 2 };

            Client.Avatar.Combine();
            SkinnedMeshRenderer combined = GameObject.Find("Avatar_combine").GetComponent<SkinnedMeshRenderer>();
            Assert.Equal((2, 3), (combined.sharedMesh.subMeshCount, combined.sharedMesh.blendShapeCount));
            Assert.False(hat.enabled || body.enabled);
            // Keys are blend shape indices. Index 1 gets 80 on the combined mesh and on the body,
            // which has two shapes, but stays 0 on the one-shape hat; index 5 is beyond all three
            // and stays 0.
            Client.Avatar.PlayFaceAction(new Dictionary<int, float> { { 1, 80f }, { 5, 20f } });
            Assert.Equal((80f, 80f, 0f), (combined.GetBlendShapeWeight(1), body.GetBlendShapeWeight(1), hat.GetBlendShapeWeight(1)));
            Assert.Equal(0f, combined.GetBlendShapeWeight(5));
        }

        [Fact]
        public void AnAvatarUsedBeforeInitializedIsBuiltWithDefaults()
        {
            // Setting the private static instance to null through reflection gives a singleton
            // that has never had Initialized called on it.
            typeof(Singleton<AvatarInstance>).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            SetAndLoad(Element(1, "Resources/Hat.prefab"));
            // Without options the group name is empty, so the root is named just Avatar_.
            Assert.Equal("Avatar_", Client.Avatar.GetElementComponent(1).transform.parent.gameObject.name);
            Assert.True(Client.Avatar.EnsureInitializedAvatarBuilded());
        }

        [Fact]
        public void UploadAssetSendsTheElementFileToTheAssetService()
        {
            // Each run uses a unique file name in the temp folder so that an upload from an
            // earlier run cannot match the later assertions.
            servers = Player.StartServers(out Servers.Settings settings);
            string file = Path.Combine(Path.GetTempPath(), "h2-cape-" + Guid.NewGuid().ToString("N") + ".png");
            File.WriteAllBytes(file, new byte[] { 137, 80, 78, 71 });
            UploadConfig upload = new UploadConfig { url = settings.WebApi, name = "alice", pid = "1", sid = "2", token = "t" };

            Client.Avatar.Initialized(new AvatarOptions { groupName = "upload", upload = upload });
            // UploadAsset on an element that has no data yet is expected to return without
            // throwing.
            Client.Avatar.UploadAsset(1);
            Client.Avatar.SetElementData(new List<ElementData> { Element(1, file) });
            Player.Frames(5);
            TextWriter stdout = Console.Out;
            StringWriter log = new StringWriter();
            // The upload logs to the console, possibly from other threads, so a synchronized
            // writer captures its lines until the finally block restores stdout.
            Console.SetOut(TextWriter.Synchronized(log));
            try
            {
                Client.Avatar.UploadAsset(1);
                Player.RunUntil(() => log.ToString().Contains("[AVATAR UPLOAD] " + file), 20, true);
            }
            finally
            {
                Console.SetOut(stdout);
            }
            // The log has to show a 200 answer, and the asset service then has to return exactly
            // the bytes that were written, under the name of the uploaded file.
            Assert.Contains("matter/done -> 200", log.ToString());
            using HttpClient http = new HttpClient();
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, http.GetByteArrayAsync($"{settings.AssetsUrl}/matter/window/{Path.GetFileName(file)}").Result);
        }

        private static ElsaFen.Drawing.DrawingInstance Drawing => Singleton<ElsaFen.Drawing.DrawingInstance>.instance;

        private static string Layers()
        {
            return string.Join(",", Drawing.current.layers.Select(x => $"{x.name}:{x.alpha}:{x.size}")) + " @" + Drawing.layer?.name;
        }

        /// <summary>
        /// Undo(1) steps one change back and Undo(0) steps one change forward again, as the traced
        /// asserts below show.
        /// </summary>
        [Fact]
        public void LayersChangeAndUndoAndRedoStepThroughTheChanges()
        {
            // NewLayer before any graffiti is open does nothing, so current stays null.
            Client.Drawing.NewLayer("ignored");
            Assert.Null(Drawing.current);
            // Opening graffiti with an empty name starts a drawing with one default layer called
            // Layer, alpha 1, size 1, which is selected.
            Client.Drawing.ElementGraffiti("");
            Assert.Equal("Layer:1:1 @Layer", Layers());
            Client.Drawing.NewLayer("sky");
            Client.Drawing.SetLayerAlpha(0.5f);
            Client.Drawing.NewLayer("tree");
            Client.Drawing.SetLayerSize(2f);
            // SetSort(0) moves the selected tree layer to the front of the list.
            Client.Drawing.SetSort(0);
            Assert.Equal("tree:1:2,Layer:1:1,sky:0.5:1 @tree", Layers());
            Client.Drawing.SelectionLayer("sky");
            // Deleting the selected layer moves the selection to Layer.
            Client.Drawing.DeleteLayer();
            Assert.Equal("tree:1:2,Layer:1:1 @Layer", Layers());

            Client.Drawing.Undo(1);
            // One undo brings sky back at its old position and selects it again.
            Assert.Equal("tree:1:2,Layer:1:1,sky:0.5:1 @sky", Layers());
            Client.Drawing.Undo(1);
            Client.Drawing.Undo(1);
            // Two more undos reverse SetSort and then SetLayerSize, which leaves tree last with
            // size 1.
            Assert.Equal("Layer:1:1,sky:0.5:1,tree:1:1 @tree", Layers());
            Client.Drawing.Undo(0);
            // Undo(0) applies the size change again, so tree is back to size 2.
            Assert.Equal("Layer:1:1,sky:0.5:1,tree:1:2 @tree", Layers());
            Client.Drawing.SetLayerAlpha(0.25f);
            // After a new change, Undo(0) has no step left to apply, and the state keeps alpha
            // 0.25.
            Client.Drawing.Undo(0);
            Assert.Equal("Layer:1:1,sky:0.5:1,tree:0.25:2 @tree", Layers());
        }

        [Fact]
        public void TheBrushATextureLayerAndTheSavedGraffitiComeBack()
        {
            string texture = Path.Combine(Path.GetTempPath(), "h2-stamp-" + Guid.NewGuid().ToString("N") + ".png");
            File.WriteAllBytes(texture, new byte[] { 1, 2, 3 });
            Client.Drawing.ElementGraffiti(texture);
            Client.Drawing.SetPaintbrushType(2);
            Client.Drawing.SetPaintbrushColor("#FF8800");
            // A colour that is not in hex form is not taken: the saved brush still shows #FF8800
            // later.
            Client.Drawing.SetPaintbrushColor("orange");
            Client.Drawing.SetPaintbrushWidth(4f);
            // The imported texture becomes a new layer named after the file without its extension,
            // and its pixels hold the file bytes in Base64.
            Client.Drawing.ImportGraffitiTexture();
            Assert.Equal(Path.GetFileNameWithoutExtension(texture), Drawing.layer.name);
            Assert.Equal(Convert.ToBase64String(new byte[] { 1, 2, 3 }), Drawing.layer.pixels);
            string published = null;
            Action<object> listener = json => published = (string)json;
            Client.Events.Register(ElsaFen.Drawing.DrawingInstance.PUBLISH_EVENT, listener);
            // PublishGraffiti saves the drawing under the given name and sends its JSON on
            // PUBLISH_EVENT; the listener is removed again so it does not outlast the test.
            Client.Drawing.PublishGraffiti("stamp");
            Client.Events.Unregister(ElsaFen.Drawing.DrawingInstance.PUBLISH_EVENT, listener);
            Client.Drawing.ExitGraffiti();
            Assert.Null(Drawing.current);

            // Reopening by the saved name restores the brush settings and both layers, and its
            // serialized form equals the JSON that was published.
            Client.Drawing.ElementGraffiti("stamp");
            Assert.Equal(("stamp", 2, "#FF8800", 4f), (Drawing.current.name, Drawing.current.brush.type, Drawing.current.brush.color, Drawing.current.brush.width));
            Assert.Equal(2, Drawing.current.layers.Count);
            Assert.Equal(Newtonsoft.Json.JsonConvert.SerializeObject(Drawing.current), published);
            Client.Drawing.ElementGraffiti("no-such-texture.png");
            // Importing while the graffiti name points to a file that does not exist adds no
            // layer, so only the default layer remains.
            Client.Drawing.ImportGraffitiTexture();
            Assert.Single(Drawing.current.layers);
        }
    }
}
