/*
 * Attribute describing a UI prefab: the constructor normalizes the given path and stores it as
 * both path and name, with a layer and optional open and close Ease values that default to
 * Ease.INTERNAL_Zero. The UIDepth overloads cast the enum to its int value and chain to the
 * (string, int) constructor.
 */
using System;
using DG.Tweening;

namespace ElsaFen
{
    /// <summary>
    /// ui 特性
    /// </summary>
    public sealed class UIOptions : Attribute
    {
        /// <summary>
        /// UI的层深
        /// </summary>
        public enum UIDepth
        {
            /// <summary>
            /// 底层
            /// </summary>
            Low = 0x00,
            /// <summary>
            /// 中间层
            /// </summary>
            Middle = 0x01,
            /// <summary>
            /// 顶层
            /// </summary>
            Top = 0x02,
            /// <summary>
            /// 等待层
            /// </summary>
            Waiting = 0x03E5,
            /// <summary>
            /// 弹出层
            /// </summary>
            MsgBox = 0x03E6,
            /// <summary>
            /// 提示层
            /// </summary>
            Toast = 0x03E7
        }

        internal string name;

        internal string path;

        internal int layer;

        /// <summary>
        /// UI的打开动画
        /// </summary>
        internal Ease _opened = Ease.INTERNAL_Zero;
        /// <summary>
        /// UI的关闭动画
        /// </summary>
        internal Ease _closed = Ease.INTERNAL_Zero;

        public UIOptions(string path, int layer)
        {
            // The suffix is added only when missing, so "Login" becomes "Login.prefab".
            if (!path.EndsWith(".prefab"))
            {
                path += ".prefab";
            }

            // The packageRoot prefix is added only when the root is set and the path does not
            // already start with "Resources", "Assets" or the root itself. With root "UI",
            // "Login.prefab" becomes "UI/Login.prefab". Config<AppConfig>.instance is read when
            // the attribute is constructed.
            if (string.IsNullOrEmpty(Config<AppConfig>.instance.gameOptions.packageRoot) == false && !path.StartsWith("Resources") && !path.StartsWith("Assets") && !path.StartsWith(Config<AppConfig>.instance.gameOptions.packageRoot))
            {
                path = Config<AppConfig>.instance.gameOptions.packageRoot + "/" + path;
            }

            this.path = path;
            this.layer = layer;
            // The name is the full normalized path, not just the file name.
            this.name = path;
        }

        public UIOptions(string path, UIDepth layer) : this(path, (int)layer)
        {

        }
        public UIOptions(string path, UIDepth depth, Ease opened) : this(path, depth)
        {
            _opened = opened;
        }
        public UIOptions(string path, UIDepth depth, Ease opened, Ease closed) : this(path, depth)
        {
            _opened = opened;
            _closed = closed;
        }
    }
}
