/*
 * Shows the slot list and the level number during play. Icons are found by matching each filed
 * piece name against the config's sprite names, so a piece prefab and its sprite must share a
 * name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace MiniGame.Xiaoxiao
{
    public class GameUI
        : BaseUI
    {
        [SerializeField]
        private SlotItemUI[] _slots;

        [SerializeField]
        private XiaoxiaoConfig _iconConfig;

        private Dictionary<string, Sprite> _icons;

        [SerializeField]
        private Text _levelText;

        private void Awake()
        {
            // ToDictionary throws when two sprites share a name.
            _icons = _iconConfig.Sprites.ToDictionary(s => s.name);
        }

        /// <summary>
        /// Fills slots left to right from the list and clears the rest, so a list longer than the
        /// slot array is cut off. A missing sprite is logged, and the slot then gets a null sprite.
        /// </summary>
        public void RefreshIcons(List<string> selected)
        {
            for (int i = 0; i < _slots.Length; i++)
            {
                var item = _slots[i];
                if (i < selected.Count)
                {
                    Sprite sprite;
                    if (!_icons.TryGetValue(selected[i], out sprite))
                    {
                        Debug.LogError("字典中不存在Sprite:" + selected[i]);
                    }

                    item.SetIcon(sprite);
                }
                else
                {
                    item.Clear();
                }
            }
        }

        public void ShowLevel(int level)
        {
            _levelText.text = $"Level {level}";
        }
    }
}
