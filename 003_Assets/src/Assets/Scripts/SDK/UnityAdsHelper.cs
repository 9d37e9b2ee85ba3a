/*
 * Answers every ad query with false, so callers never see an initialized service or a ready
 * placement.
 */
using UnityEngine;

namespace SHOOTER
{
    /// <summary>
    /// 激励视频广告. 没有接入广告 SDK: 未初始化, 没有可播的广告.
    /// </summary>
    public static class UnityAdsHelper
    {
        public static bool isInitialized
        {
            get { return false; }
        }

        public static bool IsReady(string placement)
        {
            return false;
        }

        /// <summary>
        /// Showing an ad only logs a warning that names the placement.
        /// </summary>
        public static void ShowAd(string placement)
        {
            Debug.LogWarning("UnityAdsHelper: no ads for " + placement);
        }
    }
}
