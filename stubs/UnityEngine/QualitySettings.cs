// Stand-in for Unity's UnityEngine.QualitySettings: the chosen level is kept (nothing is rendered).
namespace UnityEngine
{
    public static class QualitySettings
    {
        private static int level = 2;

        /// <summary>
        /// The level names are fixed here, while Unity reads them from the project's quality
        /// settings.
        /// </summary>
        public static string[] names { get; } = { "Low", "Medium", "High" };

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index)
        {
            SetQualityLevel(index, true);
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            level = Mathf.Clamp(index, 0, names.Length - 1);
        }

        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; }
    }
}
