using UnityEngine;
using ElsaFen.Transport;

namespace ElsaFen.Avatar
{
    /// <summary>
    /// 混件初始化参数
    /// </summary>
    public class AvatarOptions
    {
        /// <summary>
        /// 组名
        /// </summary>
        public string groupName = string.Empty;

        /// <summary>
        /// 骨骼预制体路径，可为空
        /// </summary>
        public string skeleton;

        /// <summary>
        /// 展示用的相机，为空时用主相机
        /// </summary>
        public Camera camera;

        /// <summary>
        /// 上传配置
        /// </summary>
        public UploadConfig upload;

        /// <summary>
        /// 换组后的参数
        /// </summary>
        internal AvatarOptions WithGroup(string group)
        {
            // MemberwiseClone is shallow: the clone shares the camera and upload objects with the
            // original, and the original keeps its group name.
            var options = (AvatarOptions)MemberwiseClone();
            options.groupName = group;
            return options;
        }
    }
}
