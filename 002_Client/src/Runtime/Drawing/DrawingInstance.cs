/*
 * Keeps one graffiti session in memory. ElementGraffiti must run first to build the GraffitiData
 * from JSON text, a saved file or a texture name; every other public method checks EnsureGraffiti
 * or the layer property and does nothing while no session is open. Edits that change layers call
 * Record first, which pushes a JSON snapshot of the whole data onto the undo stack, and Undo moves
 * snapshots between the two stacks. Save writes the serialized data through Client.File, and
 * PublishGraffiti also sends that JSON with PUBLISH_EVENT. ExitGraffiti drops the data and both
 * histories.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace ElsaFen.Drawing
{
    /// <summary>
    /// 涂鸦器：图层、画笔、撤销前进、保存与发布
    /// </summary>
    public sealed class DrawingInstance
    {
        /// <summary>
        /// 发布涂鸦时通知的事件，数据为涂鸦 json
        /// </summary>
        public const string PUBLISH_EVENT = "GRAFFITI_PUBLISH";

        /// <summary>
        /// One drawing layer. SetLayerAlpha clamps alpha to 0–1 and SetLayerSize keeps size
        /// non-negative. ImportGraffitiTexture stores the file bytes in pixels as base64.
        /// </summary>
        [Serializable]
        public class Layer
        {
            public string name;
            public float alpha = 1;
            public float size = 1;
            /// <summary>
            /// 像素数据(base64)
            /// </summary>
            public string pixels;
        }

        /// <summary>
        /// Brush settings stay out of undo history, because Undo puts the current brush back after
        /// restoring a snapshot.
        /// </summary>
        [Serializable]
        public class Paintbrush
        {
            public int type;
            public string color = "#000000";
            public float width = 1;
        }

        /// <summary>
        /// The whole object is what gets serialized for save, for publish and for every undo
        /// snapshot, so any field added here is also recorded and restored by Undo.
        /// </summary>
        [Serializable]
        public class GraffitiData
        {
            public string name;
            /// <summary>
            /// 可导入的像素数据文件
            /// </summary>
            public string texture;
            /// <summary>
            /// Index into layers of the current layer. ElementGraffiti clamps it to the layer
            /// range, and AddLayer, DeleteLayer and SetSort leave it on the layer they touched.
            /// </summary>
            public int selection;
            public Paintbrush brush = new Paintbrush();
            /// <summary>
            /// 图层，按排序从下到上
            /// </summary>
            public List<Layer> layers = new List<Layer>();
        }

        private GraffitiData data;
        /// <summary>
        /// Each entry is a full JSON string of data taken before a recorded edit, so the top entry
        /// is the state before the latest edit.
        /// </summary>
        private readonly Stack<string> undos = new Stack<string>();
        /// <summary>
        /// Filled only by Undo when stepping back. Record empties it on any new edit, so a redo is
        /// never applied on top of a different history.
        /// </summary>
        private readonly Stack<string> redos = new Stack<string>();

        /// <summary>
        /// 当前涂鸦数据，不在涂鸦中时为 null
        /// </summary>
        public GraffitiData current => data;

        /// <summary>
        /// 当前图层
        /// </summary>
        public Layer layer => data == null || data.layers.Count == 0 ? null : data.layers[data.selection];

        /// <summary>
        /// 进入涂鸦并导入数据：涂鸦 json、Save 保存的名字，或要导入的像素文件名
        /// </summary>
        /// <param name="data"></param>
        public void ElementGraffiti(string data)
        {
            // Any previous session and its history are dropped first, so undo never crosses into
            // data from an earlier graffiti.
            ExitGraffiti();
            var json = data;
            // When the argument is not JSON but names a file known to Client.File, the file
            // content is read and tried as JSON instead; this is how a name given to Save is
            // loaded again.
            if (!IsJson(json) && !data.IsNullOrEmpty() && Client.File.Exists(data))
            {
                json = Client.File.ReadData(data).GetString();
            }

            // Anything that still does not parse starts an empty drawing and keeps the original
            // argument as texture, for ImportGraffitiTexture to load later.
            if (!IsJson(json) || !json.TryGetJson(out this.data) || this.data == null)
            {
                this.data = new GraffitiData { texture = data };
            }

            // Saved JSON may carry a null layer list or brush. These defaults, plus at least one
            // layer, let later code index layers without null checks.
            this.data.layers ??= new List<Layer>();
            this.data.brush ??= new Paintbrush();
            if (this.data.layers.Count == 0)
            {
                this.data.layers.Add(new Layer { name = "Layer" });
            }

            // Example: a saved selection of 5 with 2 layers becomes 1, and a negative value
            // becomes 0.
            this.data.selection = Math.Clamp(this.data.selection, 0, this.data.layers.Count - 1);
        }

        /// <summary>
        /// 退出涂鸦
        /// </summary>
        public void ExitGraffiti()
        {
            data = null;
            undos.Clear();
            redos.Clear();
        }

        /// <summary>
        /// 保存到文件
        /// </summary>
        /// <param name="name"></param>
        public void Save(string name)
        {
            // Nothing is written without a session or a name. The name is stored into data.name
            // before serializing, so the saved file records its own name.
            if (!EnsureGraffiti() || name.IsNullOrEmpty())
            {
                return;
            }

            data.name = name;
            Client.File.WriterData(name, JsonConvert.SerializeObject(data).GetBytes());
        }

        /// <summary>
        /// 保存并发布当前数据(通知 PUBLISH_EVENT)
        /// </summary>
        /// <param name="name"></param>
        public void PublishGraffiti(string name)
        {
            if (!EnsureGraffiti())
            {
                return;
            }

            // The event is still sent with the serialized data when Save wrote nothing because
            // name was null or empty.
            Save(name);
            Client.Events.Notify(PUBLISH_EVENT, JsonConvert.SerializeObject(data));
        }

        /// <summary>
        /// 画笔类型
        /// </summary>
        /// <param name="brush"></param>
        public void SetPaintbrushType(int brush)
        {
            if (EnsureGraffiti())
            {
                data.brush.type = brush;
            }
        }

        /// <summary>
        /// 画笔颜色(十六进制)
        /// </summary>
        /// <param name="hexadecimal"></param>
        public void SetPaintbrushColor(string hexadecimal)
        {
            if (!EnsureGraffiti() || hexadecimal.IsNullOrEmpty())
            {
                return;
            }

            try
            {
                // ToColor is called only to check the text. If it throws, the stored color stays
                // as it was and the error is logged.
                hexadecimal.ToColor();
                data.brush.color = hexadecimal;
            }
            catch (Exception)
            {
                Client.Console.WriteError("[GRAFFITI] invalid color " + hexadecimal);
            }
        }

        /// <summary>
        /// 画笔宽度
        /// </summary>
        /// <param name="width"></param>
        public void SetPaintbrushWidth(float width)
        {
            if (EnsureGraffiti())
            {
                // Negative widths become 0. Brush changes are not recorded, so Undo does not
                // revert them.
                data.brush.width = Math.Max(0, width);
            }
        }

        /// <summary>
        /// 把像素数据文件(data.texture)导入为新图层
        /// </summary>
        public void ImportGraffitiTexture()
        {
            if (!EnsureGraffiti())
            {
                return;
            }

            var texture = data.texture;
            byte[] bytes = null;
            if (!texture.IsNullOrEmpty())
            {
                // A path on disk is tried first through System.IO.File, then a name known to
                // Client.File. If neither has it, bytes stays null.
                bytes = File.Exists(texture) ? File.ReadAllBytes(texture) : Client.File.Exists(texture) ? Client.File.ReadData(texture) : null;
            }

            if (bytes == null)
            {
                Client.Console.WriteError("[GRAFFITI] texture not found " + texture);
                return;
            }

            // The snapshot is taken before the layer is added, so one Undo removes the imported
            // layer. The layer is named after the file name without its extension; for example,
            // "img/cat.png" gives "cat".
            Record();
            AddLayer(Path.GetFileNameWithoutExtension(texture)).pixels = Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// 创建并选中新图层，同名时选中已有图层
        /// </summary>
        /// <param name="name">图层名字</param>
        public void NewLayer(string name)
        {
            if (!EnsureGraffiti())
            {
                return;
            }

            // Reusing an existing name only switches the selection, and a selection change is not
            // recorded in undo history.
            if (IndexOf(name) >= 0)
            {
                SelectionLayer(name);
                return;
            }

            Record();
            AddLayer(name);
        }

        /// <summary>
        /// 切换图层
        /// </summary>
        /// <param name="name"></param>
        public void SelectionLayer(string name)
        {
            // Unknown names leave the selection unchanged. Calls without a session do too, because
            // IndexOf returns -1.
            var index = IndexOf(name);
            if (index >= 0)
            {
                data.selection = index;
            }
        }

        /// <summary>
        /// 删除当前图层
        /// </summary>
        public void DeleteLayer()
        {
            if (layer == null)
            {
                return;
            }

            Record();
            data.layers.RemoveAt(data.selection);
            // The selection moves to the layer that slid into the removed slot, or to the new last
            // layer. With 3 layers and selection 2, removal leaves 2 layers and selection 1.
            // Removing the only layer leaves an empty list with selection 0; layer then returns
            // null and the layer methods return early until NewLayer adds one.
            data.selection = Math.Max(0, Math.Min(data.selection, data.layers.Count - 1));
        }

        /// <summary>
        /// 设置当前图层透明度(0-1)
        /// </summary>
        /// <param name="alpha"></param>
        public void SetLayerAlpha(float alpha)
        {
            if (layer == null)
            {
                return;
            }

            Record();
            // Every call records a snapshot, even when the value does not change, so each call is
            // its own undo step.
            layer.alpha = Math.Clamp(alpha, 0, 1);
        }

        /// <summary>
        /// 设置当前图层大小(缩放)
        /// </summary>
        /// <param name="size"></param>
        public void SetLayerSize(float size)
        {
            if (layer == null)
            {
                return;
            }

            Record();
            layer.size = Math.Max(0, size);
        }

        /// <summary>
        /// 撤销(isBackup 非 0)或前进(0)
        /// </summary>
        /// <param name="isBackup"></param>
        public void Undo(int isBackup)
        {
            if (!EnsureGraffiti())
            {
                return;
            }

            // A non-zero isBackup steps back: the current state goes onto redos and the top of
            // undos is restored. Zero does the reverse.
            var from = isBackup != 0 ? undos : redos;
            var to = isBackup != 0 ? redos : undos;
            if (from.Count == 0)
            {
                return;
            }

            to.Push(JsonConvert.SerializeObject(data));
            // The brush is kept across the swap, so undo and redo only change layers, selection,
            // name and texture.
            var brush = data.brush;
            data = JsonConvert.DeserializeObject<GraffitiData>(from.Pop());
            data.brush = brush;
        }

        /// <summary>
        /// 把当前图层移到 index 的排序位置
        /// </summary>
        /// <param name="index"></param>
        public void SetSort(int index)
        {
            if (layer == null)
            {
                return;
            }

            // Example: layers [A, B, C] with A selected and index 5. The index clamps to 2,
            // removing A gives [B, C], inserting at 2 gives [B, C, A], and selection follows A to
            // 2.
            index = Math.Clamp(index, 0, data.layers.Count - 1);
            if (index == data.selection)
            {
                return;
            }

            Record();
            var target = layer;
            data.layers.RemoveAt(data.selection);
            data.layers.Insert(index, target);
            data.selection = index;
        }

        /// <summary>
        /// Logs a warning and returns false while no session is open. The public methods call it
        /// before touching data.
        /// </summary>
        private bool EnsureGraffiti()
        {
            if (data == null)
            {
                Client.Console.WriterWarning("[GRAFFITI] not in graffiti, call ElementGraffiti first");
                return false;
            }

            return true;
        }

        private static bool IsJson(string text)
        {
            // Only a leading '{' after whitespace counts as JSON here; the parse in
            // ElementGraffiti decides whether the text is actually valid.
            return !text.IsNullOrEmpty() && text.TrimStart().StartsWith("{");
        }

        private int IndexOf(string name)
        {
            // Returns the first layer whose name is exactly equal, or -1 when there is no session.
            return data == null ? -1 : data.layers.FindIndex(x => x.name == name);
        }

        private Layer AddLayer(string name)
        {
            var target = new Layer { name = name };
            data.layers.Add(target);
            // The new layer goes on top of the stack order and becomes the selection. Callers
            // record history before calling this.
            data.selection = data.layers.Count - 1;
            return target;
        }

        /// <summary>
        /// 记录修改前的状态，新的修改清空前进
        /// </summary>
        private void Record()
        {
            // Callers must call this before they change data. It also relies on data being
            // non-null, which each caller has already checked.
            undos.Push(JsonConvert.SerializeObject(data));
            redos.Clear();
        }
    }
}
