// Stand-in for Unity's UnityEngine.SystemInfo and GUIUtility.systemCopyBuffer: device facts of the machine the host runs on; the copy buffer is kept in memory.
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        private static string id;

        /// <summary>A stable id of this machine and user.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (id == null)
                {
                    string seed = Environment.MachineName + "|" + Environment.UserName;
                    using (System.Security.Cryptography.SHA1 sha = System.Security.Cryptography.SHA1.Create())
                    {
                        id = BitConverter.ToString(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(seed))).Replace("-", "").ToLowerInvariant();
                    }
                }
                return id;
            }
        }

        public static string deviceModel => "PC";
        public static string deviceName => Environment.MachineName;
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
    }

    public static class GUIUtility
    {
        /// <summary>The system clipboard (kept in memory).</summary>
        public static string systemCopyBuffer { get; set; } = "";
    }
}
