// Stand-in for the Unity engine (UnityEngine): the player loop. It keeps the live objects, runs Awake,
// OnEnable, Start, Update and OnDisable in Unity's order, coroutines and Invoke, destroys objects at the end
// of the frame and loads scenes. Driven one frame at a time by UnityStandIn.Engine (host and tests only).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Runtime
    {
        internal static readonly List<GameObject> liveObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object target, float time)> destroyQueue = new List<(Object, float)>();
        static readonly List<GameObject> loadedObjects = new List<GameObject>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        internal static readonly List<string> log = new List<string>();

        internal static bool loading;
        internal static bool buildingAssets;
        internal static bool cloning;
        internal static bool inEndOfFrame;
        internal static bool quitRequested;
        internal static int exceptionCount;
        static string pendingScene;
        static int objectOrder;

        internal static void Reset()
        {
            foreach (GameObject go in liveObjects)
            {
                MarkDestroyed(go);
            }
            liveObjects.Clear();
            behaviours.Clear();
            colliders.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            loadedObjects.Clear();
            sceneBuilders.Clear();
            log.Clear();
            loading = false;
            buildingAssets = false;
            cloning = false;
            inEndOfFrame = false;
            quitRequested = false;
            exceptionCount = 0;
            pendingScene = null;
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in liveObjects.ToArray())
            {
                if (!go.isDestroyed)
                {
                    yield return go;
                }
            }
        }

        internal static void Register(GameObject go)
        {
            go.order = objectOrder++;
            if (!buildingAssets && !cloning)
            {
                go.isLive = true;
                liveObjects.Add(go);
                if (loading)
                {
                    loadedObjects.Add(go);
                }
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (!c.gameObject.isLive)
            {
                return;
            }
            Track(c);
            if (!loading && c.gameObject.activeInHierarchy)
            {
                ActivateComponent(c);
            }
        }

        static void Track(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
            }
            else if (c is Collider2D col)
            {
                colliders.Add(col);
            }
        }

        internal static void MakeLive(GameObject root)
        {
            if (buildingAssets)
            {
                return;
            }
            MarkLive(root);
            if (loading)
            {
                loadedObjects.Add(root);
            }
            else if (root.activeInHierarchy)
            {
                Activate(root);
            }
        }

        static void MarkLive(GameObject go)
        {
            go.isLive = true;
            liveObjects.Add(go);
            foreach (Component c in go.components)
            {
                Track(c);
            }
            foreach (Transform child in go.transform.children)
            {
                MarkLive(child.gameObject);
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (!go.isLive || loading)
            {
                return;
            }
            bool now = go.activeInHierarchy;
            if (now && !wasActive)
            {
                Activate(go);
            }
            else if (!now && wasActive)
            {
                Deactivate(go);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.gameObject.isLive || loading || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (b.enabled)
            {
                ActivateComponent(b);
            }
            else if (b is MonoBehaviour mb && mb.enabledNow)
            {
                mb.enabledNow = false;
                Message(mb, "OnDisable");
            }
        }

        static void ActivateComponent(Component c)
        {
            if (!(c is MonoBehaviour mb))
            {
                if (!(c is Behaviour b) || b.enabled)
                {
                    c.Enabled();
                }
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Message(mb, "Awake");
            }
            if (!mb.isDestroyed && mb.gameObject.activeInHierarchy && mb.enabled && !mb.enabledNow)
            {
                mb.enabledNow = true;
                Message(mb, "OnEnable");
                if (!mb.started)
                {
                    pendingStart.Add(mb);
                }
            }
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!c.isDestroyed)
                {
                    ActivateComponent(c);
                }
            }
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf && !child.gameObject.isDestroyed)
                {
                    Activate(child.gameObject);
                }
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    DisableBehaviour(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        static void DisableBehaviour(MonoBehaviour mb)
        {
            foreach (Coroutine c in mb.coroutines.ToArray())
            {
                c.Stop();
            }
            if (mb.enabledNow)
            {
                mb.enabledNow = false;
                Message(mb, "OnDisable");
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters = -1)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && (parameters < 0 || m.GetParameters().Length == parameters))
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[(type, name, parameters)] = found;
            return found;
        }

        internal static void Message(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo method = FindMethod(mb.GetType(), name, args.Length);
            if (method != null)
            {
                Call(mb, method, args.Length == 0 ? null : args);
            }
        }

        internal static object Call(object target, MethodInfo method, object[] args)
        {
            try
            {
                object result = method.Invoke(target, args);
                if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb && method.Name == "Start")
                {
                    mb.StartCoroutine(routine);
                }
                return result;
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        internal static void LogException(Exception e)
        {
            exceptionCount++;
            Write(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static void Write(string line)
        {
            log.Add(line);
            Console.WriteLine(line);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, System.Collections.IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy || owner.isDestroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine);
            owner.coroutines.Add(c);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add((owner, method, Time.time + delay));
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(invoke => invoke.owner == owner && invoke.method == method);
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            destroyQueue.Add((target, Time.time + delay));
        }

        internal static void DestroyNow(Object o)
        {
            if (o.isDestroyed)
            {
                return;
            }
            if (o is GameObject go)
            {
                if (go.isLive && go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                MarkDestroyed(go);
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    DisableBehaviour(mb);
                }
                // No OnDestroy message is sent here, or when a GameObject is destroyed, unlike
                // Unity, which calls OnDestroy on each destroyed script whose Awake has run.
                c.isDestroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                o.isDestroyed = true;
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.isDestroyed = true;
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour mb)
                {
                    foreach (Coroutine co in mb.coroutines.ToArray())
                    {
                        co.Stop();
                    }
                }
                c.isDestroyed = true;
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        internal static void RequestScene(string name)
        {
            if (!sceneBuilders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pendingScene = name;
        }

        internal static void LoadScene(string name)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (go.transform.parent == null && !go.dontDestroyOnLoad)
                {
                    DestroyNow(go);
                }
            }
            loading = true;
            try
            {
                sceneBuilders[name]();
            }
            finally
            {
                loading = false;
            }
            GameObject[] loaded = loadedObjects.ToArray();
            loadedObjects.Clear();
            foreach (GameObject go in loaded)
            {
                if (!go.isDestroyed && go.transform.parent == null && go.activeSelf)
                {
                    Activate(go);
                }
            }
            ProcessDestroys();
            Purge();
        }

        // One frame of the player loop.
        internal static void Step()
        {
            Time.Advance();
            // Physics advances once per frame by the frame's delta time, whereas Unity steps
            // physics in fixed increments, so a frame there can run none, one or several physics
            // steps.
            Physics2D.Simulate(Time.deltaTime);
            Input.DeliverEvents();
            // What a Start creates starts in this frame too.
            while (pendingStart.Count > 0)
            {
                MonoBehaviour mb = pendingStart[0];
                pendingStart.RemoveAt(0);
                if (!mb.isDestroyed && !mb.started && mb.enabledNow && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Message(mb, "Start");
                }
            }
            // Only Update is sent each frame; unlike Unity, which also sends FixedUpdate and
            // LateUpdate, this stub never calls either.
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb.enabledNow && !mb.isDestroyed && mb.gameObject.activeInHierarchy)
                {
                    Message(mb, "Update");
                }
            }
            RunInvokes();
            RunCoroutines(false);
            DG.Tweening.DOTween.UpdateAll(Time.deltaTime);
            inEndOfFrame = true;
            RunCoroutines(true);
            inEndOfFrame = false;
            ProcessDestroys();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
            Input.EndFrame();
            Purge();
        }

        static void RunInvokes()
        {
            foreach (var invoke in invokes.ToArray())
            {
                if (invoke.owner.isDestroyed)
                {
                    invokes.Remove(invoke);
                }
                else if (Time.time >= invoke.time)
                {
                    invokes.Remove(invoke);
                    Message(invoke.owner, invoke.method);
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done)
                {
                    continue;
                }
                if (c.owner.isDestroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.Stop();
                }
                else if (c.Ready(endOfFrame))
                {
                    c.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void ProcessDestroys()
        {
            foreach (var entry in destroyQueue.ToArray())
            {
                if (Time.time >= entry.time)
                {
                    destroyQueue.Remove(entry);
                    DestroyNow(entry.target);
                }
            }
        }

        static void Purge()
        {
            liveObjects.RemoveAll(go => go.isDestroyed);
            behaviours.RemoveAll(mb => mb.isDestroyed);
            colliders.RemoveAll(c => c.isDestroyed);
        }
    }
}
