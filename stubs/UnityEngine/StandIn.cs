// Stand-in for the Unity engine, not Unity itself: the frame, its clock, the keyboard and scene
// loading, plus the stand-in's own entries that play the host's part (RunFrame, SetKey, Reset).
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class StandIn
    {
        internal const int screenWidth = 800;
        internal const int screenHeight = 600;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static int frameCount;

        // one frame of the given time step: clock, Start, FixedUpdate, Update, coroutines, destroys, scene activation
        public static void RunFrame(float step)
        {
            frameCount++;
            Time.unscaledDeltaTime = step;
            Time.deltaTime = step * Time.timeScale;
            // Real time moves by the given step here rather than by the wall clock as in Unity, so
            // a run gives the same times whatever the machine's speed.
            Time.realtimeSinceStartup += step;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Live())
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            // FixedUpdate goes out exactly once per frame, whatever the step, unlike Unity, which
            // runs it at its own fixed timestep, zero or more times in a frame.
            foreach (MonoBehaviour behaviour in Live().Where(b => b.started))
                behaviour.Send("FixedUpdate");
            // Update is the last message each behaviour gets in a frame: this stub never sends
            // LateUpdate, unlike Unity, which sends it after Update.
            foreach (MonoBehaviour behaviour in Live().Where(b => b.started))
                behaviour.Send("Update");
            Coroutine.RunFrame();
            while (toDestroy.Count > 0)
            {
                Object[] list = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object o in list)
                    DestroyNow(o);
            }
            SceneManager.RunFrame();
        }

        // press or release a key
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
                keys.Add(key);
            else
                keys.Remove(key);
        }

        // an empty scene, the clock at zero and every setting at its default
        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            toDestroy.Clear();
            keys.Clear();
            Coroutine.running.Clear();
            SceneManager.loading.Clear();
            Gizmos.drawn.Clear();
            Gizmos.color = Color.white;
            frameCount = 0;
            Time.timeScale = 1;
            Time.deltaTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = Time.time = 0;
            AudioListener.volume = 1;
            Random.InitState(0);
        }

        // enabled behaviours on active objects, as the frame reaches them
        private static IEnumerable<MonoBehaviour> Live() =>
            objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray()
                .Where(b => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy);

        // runs OnDisable and OnDestroy and takes the children too
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed)
                return;
            var g = o as GameObject;
            if (g != null)
            {
                foreach (Transform child in g.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                foreach (Component component in g.components.ToArray())
                    DestroyNow(component);
                g.transform.parent?.children.Remove(g.transform);
                objects.Remove(g);
            }
            else if (o is Component component)
            {
                if (component is MonoBehaviour behaviour)
                {
                    if (behaviour.gameObject.activeInHierarchy)
                        behaviour.Sleep();
                    if (behaviour.awoken)
                        behaviour.Send("OnDestroy");
                }
                component.gameObject.components.Remove(component);
            }
            o.destroyed = true;
        }
    }

    public static class Time
    {
        internal static float time;

        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }

        public static float realtimeSinceStartup { get; internal set; }

        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode
    {
        Space = 32
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => StandIn.keys.Contains(key);
    }

    public class AsyncOperation : YieldInstruction
    {
        internal readonly LoadSceneMode mode;
        internal readonly int frame = StandIn.frameCount;
        internal int allowedFrame = StandIn.frameCount;
        private bool allow = true;

        internal AsyncOperation(LoadSceneMode mode)
        {
            this.mode = mode;
        }

        public float progress { get; internal set; }

        public bool allowSceneActivation
        {
            get => allow;
            set
            {
                allow = value;
                allowedFrame = StandIn.frameCount;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    // there are no scene files: the loaded scene is empty
    public static class SceneManager
    {
        internal static readonly List<AsyncOperation> loading = new List<AsyncOperation>();

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var operation = new AsyncOperation(mode);
            loading.Add(operation);
            return operation;
        }

        // progress 0.9 a frame later; activated the frame after allowSceneActivation is true;
        // one held from activation holds the loads queued behind it
        internal static void RunFrame()
        {
            foreach (AsyncOperation operation in loading.ToArray())
            {
                if (operation.progress < 0.9f)
                {
                    if (StandIn.frameCount > operation.frame)
                        operation.progress = 0.9f;
                }
                else if (operation.allowSceneActivation && StandIn.frameCount > operation.allowedFrame)
                {
                    loading.Remove(operation);
                    operation.progress = 1;
                    if (operation.mode == LoadSceneMode.Single)
                    {
                        foreach (GameObject g in StandIn.objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToArray())
                            StandIn.DestroyNow(g);
                    }
                }
                if (!operation.allowSceneActivation)
                    break;
            }
        }
    }
}
