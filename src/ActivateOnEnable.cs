/*
 * Waits until the end of the first frame, then runs the assigned EasyTween's open/close animation
 * once.
 */
using System.Collections;
using UnityEngine;

public class ActivateOnEnable : MonoBehaviour
{
    public EasyTween EasyTweenStart;

    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();

        EasyTweenStart.OpenCloseObjectAnimation();
    }
}
