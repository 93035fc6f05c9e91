/*
 * Moves four wall objects to the edges of the device's safe area at startup. Offsets given in
 * canvas reference pixels are first scaled to screen pixels. Each wall is then projected to screen
 * space, has one coordinate replaced by the matching safe-area edge plus its offset, and is
 * projected back. Finally the walls are marked static.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MiniGame.Xiaoxiao
{
    public class BoundSafeArea : MonoBehaviour
    {
        [SerializeField] private Transform top;
        [SerializeField] private Transform bottom;
        [SerializeField] private Transform left;
        [SerializeField] private Transform right;
        public Vector2 offsetMin;
        public Vector2 offsetMax;

        public CanvasScaler TargetCanvas;

        public void Start()
        {
            // These are the ratios of actual screen size to reference resolution. For example, a
            // 1080-wide screen with a 720 reference gives ratioX 1.5, turning an x offset of 20
            // into 30 pixels. The reference is a float, so the division is not truncated.
            float ratioX = Screen.width / TargetCanvas.referenceResolution.x;
            float ratioY = Screen.height / TargetCanvas.referenceResolution.y;

            Debug.Log($"缩放系数:{ratioX},{ratioY}");
            offsetMin.x *= ratioX;
            offsetMax.x *= ratioX;

            offsetMin.y *= ratioY;
            offsetMax.y *= ratioY;


            // Each wall is projected with y set to 0, so toScreen.z holds the camera depth of the
            // y = 0 plane and ScreenToWorldPoint returns to that plane; only one screen axis is
            // replaced.
            var topPos = top.position;
            topPos.y = 0;
            var toScreen = Camera.main.WorldToScreenPoint(topPos);
            toScreen.y = Screen.safeArea.yMax + offsetMax.y;
            topPos = Camera.main.ScreenToWorldPoint(toScreen);
            topPos.y = top.position.y;
            top.position = topPos;

            var bottomPos = bottom.position;
            bottomPos.y = 0;
            toScreen = Camera.main.WorldToScreenPoint(bottomPos);
            toScreen.y = Screen.safeArea.yMin + offsetMin.y;
            bottomPos = Camera.main.ScreenToWorldPoint(toScreen);
            // The world height given here, and to both side walls, is top's, not each wall's own.
            bottomPos.y = top.position.y;
            bottom.position = bottomPos;

            var leftPos = left.position;
            leftPos.y = 0;
            toScreen = Camera.main.WorldToScreenPoint(leftPos);
            toScreen.x = Screen.safeArea.xMin + offsetMin.x;
            leftPos = Camera.main.ScreenToWorldPoint(toScreen);
            leftPos.y = top.position.y;
            left.position = leftPos;

            var rightPos = right.position;
            rightPos.y = 0;
            toScreen = Camera.main.WorldToScreenPoint(rightPos);
            toScreen.x = Screen.safeArea.xMax + offsetMax.x;
            rightPos = Camera.main.ScreenToWorldPoint(toScreen);
            rightPos.y = top.position.y;
            right.position = rightPos;

            // 静态布局提交性能
            top.gameObject.isStatic = true;
            bottom.gameObject.isStatic = true;
            right.gameObject.isStatic = true;
            left.gameObject.isStatic = true;
        }
    }
}
