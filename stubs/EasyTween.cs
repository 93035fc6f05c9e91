// Small working replacement for the UI tween component EasyTween: it holds the panel it animates
// and opens or closes it at once, without the animation. The panel starts closed.
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    public GameObject panel;
    bool open;

    public void OpenCloseObjectAnimation()
    {
        open = !open;
        panel.SetActive(open);
    }
}
