using UnityEngine;

namespace MiniGame
{
    /// <summary>
    /// A panel that is shown and hidden by turning its object on and off.
    /// </summary>
    public class BaseUI : MonoBehaviour
    {
        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
