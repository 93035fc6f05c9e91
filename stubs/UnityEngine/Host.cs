// Stand-in for the Unity player's frame loop, which the host (the example) drives: Reset gives a
// fresh engine, then the host builds and activates a scene and calls Frame once a frame. Messages
// (Awake, Start, FixedUpdate, Update, OnMouseDown, OnCollisionEnter) are found by name, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AnyThinkAds.Api;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static List<Action> later = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float until;
            public bool endOfFrame;
        }

        internal static float now => frame * Time.deltaTime;

        /// <summary>
        /// A fresh engine, as at a new start: no objects, PlayerPrefs read back from their file.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            destroyQueue.Clear();
            routines.Clear();
            later.Clear();
            frame = 0;
            Input.mousePosition = default;
            Input.mouseHeld = Input.wasHeld = false;
            PlayerPrefs.Load();
            ATSDKAPI.gdprLevel = ATSDKAPI.UNKNOWN;
            ATRewardedVideo.Instance = new ATRewardedVideo();
            ATBannerAd.Instance = new ATBannerAd();
        }

        public static void Frame()
        {
            frame++;
            foreach (var b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                if (Send(b, "Start") is IEnumerator routine)
                {
                    StartCoroutine(b, routine);
                }
            }

            // Exactly one FixedUpdate and one physics step run per frame, where Unity runs them
            // zero or more times depending on elapsed time.
            Each("FixedUpdate");
            Physics.Simulate();
            var calls = later;
            later = new List<Action>();
            calls.ForEach(call => call());
            if (Input.GetMouseButtonDown(0) && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out var hit, 1000))
            {
                Send(hit.transform.gameObject, "OnMouseDown");
            }

            Each("Update");
            // Time advances exactly 0.02 s per frame here, unlike Unity's measured frame time. So
            // a 0.05 s WaitForSeconds resumes on the third frame after its yield, because 0.06 ≥
            // 0.05 while 0.04 is not.
            Resume(r => !r.endOfFrame && r.frame < frame && now >= r.until);
            Resume(r => r.endOfFrame);
            destroyQueue.ToList().ForEach(Kill);
            destroyQueue.Clear();
            Input.wasHeld = Input.mouseHeld;
        }

        /// <summary>
        /// Runs on the next frame (the ad SDK's answers).
        /// </summary>
        internal static void Later(Action call) => later.Add(call);

        internal static List<GameObject> Active() => objects.Where(g => g.activeInHierarchy).ToList();

        static List<MonoBehaviour> Behaviours() =>
            Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awoken && b.enabled).ToList();

        static void Each(string message)
        {
            foreach (var b in Behaviours())
            {
                if (b.enabled && b.gameObject.activeInHierarchy)
                {
                    Send(b, message);
                }
            }
        }

        internal static void Send(GameObject go, string message, params object[] args)
        {
            go.components.OfType<MonoBehaviour>().ToList().ForEach(b => Send(b, message, args));
        }

        /// <summary>
        /// An exception in a script is logged and the frame goes on, as in Unity.
        /// </summary>
        static object Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }

            try
            {
                return method?.Invoke(b, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static void Awake(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }

            foreach (var b in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Send(b, "Awake");
            }

            go.transform.children.ToList().ForEach(child => Awake(child.gameObject));
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Step(routine))
            {
                routines.Add(routine);
            }
        }

        static bool Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }

            r.frame = frame;
            r.endOfFrame = r.body.Current is WaitForEndOfFrame;
            r.until = r.body.Current is WaitForSeconds wait ? now + wait.seconds : 0;
            return true;
        }

        static void Resume(Func<Routine, bool> due)
        {
            foreach (var r in routines.Where(due).ToList())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy || !Step(r))
                {
                    routines.Remove(r);
                }
            }
        }

        /// <summary>
        /// Unlike Unity, destroying sends no OnDisable or OnDestroy message; the object and its
        /// components are only marked destroyed and dropped.
        /// </summary>
        static void Kill(GameObject go)
        {
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            objects.Remove(go);
            go.transform.SetParent(null, false);
            go.transform.children.ToList().ForEach(child => Kill(child.gameObject));
        }
    }
}
