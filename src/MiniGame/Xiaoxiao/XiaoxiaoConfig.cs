/*
 * Asset data for the match-three game: slot sprites, piece prefabs spawned at random, and the
 * level count that caps next-level and scales camera heights. CreatorConfig is a plain level and
 * count pair.
 */
using UnityEngine;

namespace MiniGame.Xiaoxiao
{
    [CreateAssetMenu(fileName = "XiaoxiaoConfig", menuName = "ScriptableObjects/MiniGame/XiaoxiaoConfig", order = 1)]
    public class XiaoxiaoConfig : ScriptableObject
    {
        public Sprite[] Sprites;
        public GameObject[] Prefabs;
        public int LevelCount = 1;
    }

    public class CreatorConfig
    {
        public int Level { get; set; }

        public int Count { get; set; }
    }
}
