// Stand-in for the Unity engine's player loop: the host registers scene builders and runs frames
// of 0.02 s of simulated time. Each frame: Start for new behaviours, Update, due Invokes and
// coroutines, tweens, then a pending scene load.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 0.02f;

        internal class Invocation
        {
            public MonoBehaviour behaviour;
            public string methodName;
            public float dueTime;
        }

        internal class Routine
        {
            public MonoBehaviour behaviour;
            public IEnumerator enumerator;
            public float dueTime;
            public int dueFrame;

            public bool MoveNext()
            {
                if (!enumerator.MoveNext())
                {
                    return false;
                }
                // Only WaitForSeconds sets a delay; any other yielded value, including a WaitUntil
                // or a nested IEnumerator, resumes after one frame, whereas Unity waits on the
                // condition or runs the nested routine to its end first.
                WaitForSeconds wait = enumerator.Current as WaitForSeconds;
                dueTime = time + (wait != null ? wait.seconds : 0);
                dueFrame = frameCount + 1;
                return true;
            }
        }

        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static List<GameObject> objects = new List<GameObject>();
        public static bool isQuit;

        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Routine> routines = new List<Routine>();
        internal static float time;
        internal static string pendingScene;
        static int frameCount;
        static bool isBuilding;

        /// <summary>
        /// Destroys every object, kept ones too, and clears timers, tweens and time.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in objects.ToArray())
            {
                Object.Destroy(gameObject);
            }
            behaviours.Clear();
            invokes.Clear();
            routines.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            Time.timeScale = 1;
            time = 0;
            isQuit = false;
            pendingScene = null;
        }

        /// <summary>
        /// Destroys the scene's objects but the kept ones, runs the scene's builder and wakes what
        /// it made, in the order it was made.
        /// </summary>
        public static void LoadScene(string name)
        {
            pendingScene = null;
            foreach (GameObject gameObject in objects.ToArray())
            {
                if (gameObject && !gameObject.isKept && gameObject.transform.parent == null)
                {
                    Object.Destroy(gameObject);
                }
            }
            behaviours.RemoveAll(behaviour => !behaviour);
            int first = behaviours.Count;
            isBuilding = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                isBuilding = false;
            }
            foreach (MonoBehaviour behaviour in behaviours.GetRange(first, behaviours.Count - first))
            {
                if (!behaviour.isAwake && behaviour && behaviour.gameObject.activeInHierarchy)
                {
                    Wake(behaviour);
                }
            }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !isQuit; i++)
            {
                Frame();
            }
        }

        static void Frame()
        {
            frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;

            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (IsLive(behaviour) && !behaviour.isStarted)
                {
                    behaviour.isStarted = true;
                    behaviour.Call("Start");
                }
            }
            // Only Awake, OnEnable, Start, Update and invoked methods are ever called here; Unity
            // also calls FixedUpdate, LateUpdate, OnDisable and OnDestroy.
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (IsLive(behaviour) && behaviour.isStarted)
                {
                    behaviour.Call("Update");
                }
            }
            foreach (Invocation invocation in invokes.ToArray())
            {
                if (invocation.dueTime <= time && invokes.Remove(invocation) && invocation.behaviour)
                {
                    invocation.behaviour.Call(invocation.methodName);
                }
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.behaviour || !routine.behaviour.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (routine.dueTime <= time && routine.dueFrame <= frameCount && !routine.MoveNext())
                {
                    routines.Remove(routine);
                }
            }
            DG.Tweening.DOTween.Step(Time.deltaTime);
            if (pendingScene != null)
            {
                LoadScene(pendingScene);
            }
        }

        static bool IsLive(MonoBehaviour behaviour)
        {
            return behaviour && behaviour.isAwake && behaviour.gameObject.activeInHierarchy;
        }

        static void Wake(MonoBehaviour behaviour)
        {
            behaviour.isAwake = true;
            behaviour.Call("Awake");
            if (behaviour && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.Call("OnEnable");
            }
        }

        internal static void Added(MonoBehaviour behaviour)
        {
            behaviours.Add(behaviour);
            if (!isBuilding && behaviour.gameObject.activeInHierarchy)
            {
                Wake(behaviour);
            }
        }

        /// <summary>
        /// An object that became active wakes its behaviours, and its children's, the first time,
        /// and runs OnEnable on each later activation.
        /// </summary>
        internal static void Activated(GameObject gameObject)
        {
            if (isBuilding)
            {
                return;
            }
            foreach (Component component in gameObject.components.ToArray())
            {
                if (component is MonoBehaviour behaviour && behaviour)
                {
                    if (behaviour.isAwake)
                    {
                        behaviour.Call("OnEnable");
                    }
                    else
                    {
                        Wake(behaviour);
                    }
                }
            }
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                if (child.gameObject.isActive)
                {
                    Activated(child.gameObject);
                }
            }
        }
    }
}
