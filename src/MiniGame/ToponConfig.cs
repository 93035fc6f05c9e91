/*
 * Editor-created asset holding the ad SDK's app credentials and placement ids that ToponApi reads,
 * plus an enable switch.
 */
using UnityEngine;

namespace MiniGame
{
    [CreateAssetMenu(menuName = "ToponConfig", fileName = "ToponConfig")]
    [System.Serializable]
    public class ToponConfig : ScriptableObject
    {
        /// <summary>
        /// ToponApi passes these strings to the SDK exactly as stored in the asset.
        /// </summary>
        public string appId = "YOUR_TOPON_APP_ID";
        public string appKey = "YOUR_TOPON_APP_KEY";
        public string rewardVideoId = "YOUR_REWARD_VIDEO_PLACEMENT_ID";
        public string bannerId = "YOUR_BANNER_PLACEMENT_ID";
        /// <summary>
        /// 是否开启
        /// </summary>
        public bool enable = true;
    }
}
