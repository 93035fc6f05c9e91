/*
 * Controls one slot's icon. SetIcon shows a sprite and marks the slot filled, while Clear hides
 * the image but keeps the last sprite, so Name still reports it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MiniGame.Xiaoxiao
{
    public class SlotItemUI : MonoBehaviour
    {
        [SerializeField]
        Image icon;

        public bool IsEmpty { get; set; } = true;
        public string Name => icon.sprite.name;

        public void SetIcon(Sprite sprite)
        {
            icon.sprite = sprite;
            icon.enabled = true;
            IsEmpty = false;
        }

        public void Clear()
        {
            icon.enabled = false;
            IsEmpty = true;
        }
    }
}
