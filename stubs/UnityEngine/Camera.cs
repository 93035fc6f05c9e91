// Stand-in for the Unity engine's Camera and Screen (UnityEngine): a perspective projection from
// the camera's transform and fieldOfView on a phone's portrait screen. Nothing is rendered.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();

        public float aspect => (float)Screen.width / Screen.height;

        float HalfHeight(float depth) => depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        /// <summary>
        /// Pixels from the bottom left; z is the depth along the camera's forward.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var t = transform;
            var d = position - t.position;
            float depth = Vector3.Dot(d, t.forward);
            float h = HalfHeight(depth);
            return new Vector3(Screen.width * (0.5f + Vector3.Dot(d, t.right) / (2 * h * aspect)),
                Screen.height * (0.5f + Vector3.Dot(d, t.up) / (2 * h)), depth);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var t = transform;
            float h = HalfHeight(position.z);
            return t.position + t.forward * position.z
                              + t.right * ((position.x / Screen.width - 0.5f) * 2 * h * aspect)
                              + t.up * ((position.y / Screen.height - 0.5f) * 2 * h);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position) =>
            ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));

        public Ray ScreenPointToRay(Vector3 position) => new Ray
        {
            origin = transform.position,
            direction = (ScreenToWorldPoint(new Vector3(position.x, position.y, 1)) - transform.position).normalized
        };
    }

    /// <summary>
    /// A portrait phone screen whose safe area leaves out a notch at the top and a bar at the bottom.
    /// </summary>
    public static class Screen
    {
        public static int width => 1080;

        public static int height => 1920;

        public static Rect safeArea => new Rect(0, 96, 1080, 1920 - 96 - 132);
    }
}
