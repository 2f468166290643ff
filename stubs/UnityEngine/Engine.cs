// The engine stand-in's player loop (not a Unity API): the scene's objects, the messages Unity
// sends them, simulated time, coroutines, end-of-frame destruction and scene loading. The program
// in stubs/Player drives it one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameDuration = 1f / 30f;

        static List<GameObject> roots = new List<GameObject>();
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<CoroutineRun> coroutines = new List<CoroutineRun>();
        static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        static string sceneToLoad;

        /// <summary>Where Debug.Log and the player's answers are written.</summary>
        public static TextWriter Out = Console.Out;

        public static bool QuitRequested { get; internal set; }

        /// <summary>Clears the scene and every engine-wide value, for a new run in this process.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray()) DestroyNow(go);
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            sceneToLoad = null;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Random.Reset();
            PlayerPrefs.Reload();
            SceneManagement.SceneManager.Reset();
            Social.Reset();
        }

        /// <summary>Calls every static method marked [RuntimeInitializeOnLoadMethod] in the assembly.</summary>
        public static void Boot(Assembly game)
        {
            foreach (Type type in game.GetTypes())
            {
                foreach (MethodInfo m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null) m.Invoke(null, null);
                }
            }
        }

        /// <summary>Runs one frame of 1/30 s.</summary>
        public static void Step()
        {
            Time.Advance(FrameDuration);
            Input.BeginFrame();
            Canvas.PlaceAll();

            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.BeginFixedStep();
                ForEachActive(mb => Send(mb, "FixedUpdate"));
                Time.EndFixedStep();
            }

            ForEachActive(mb =>
            {
                if (!mb.started)
                {
                    mb.started = true;
                    object result = Send(mb, "Start");
                    if (result is IEnumerator routine) StartCoroutine(mb, routine);
                }
            });
            ForEachActive(mb => { if (mb.started) Send(mb, "Update"); });
            RunCoroutines();
            Animator.UpdateAll(Time.deltaTime);
            ForEachActive(mb => { if (mb.started) Send(mb, "LateUpdate"); });
            // OnGUI is sent once per frame here. Unity sends OnGUI once for each GUI event, so it
            // runs at least for layout and repaint every frame.
            ForEachActive(mb => Send(mb, "OnGUI"));

            Input.EndFrame();
            ProcessDestroyQueue(false);
            if (sceneToLoad != null) LoadPendingScene();
        }

        static void ForEachActive(Action<MonoBehaviour> action)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || !mb.enabled || !mb.awoken || !mb.gameObject.activeInHierarchy) continue;
                action(mb);
            }
        }

        internal static void Register(GameObject go) { roots.Add(go); }

        internal static void RegisterBehaviour(MonoBehaviour mb) { behaviours.Add(mb); }

        internal static void RootRemoved(GameObject go) { roots.Remove(go); }

        internal static void RootAdded(GameObject go) { if (!go.destroyed) roots.Add(go); }

        internal static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject g in Subtree(child.gameObject)) yield return g;
        }

        /// <summary>Every object, root by root in creation order, each root's children depth first.</summary>
        public static IEnumerable<GameObject> AllInHierarchyOrder()
        {
            foreach (GameObject root in roots.ToArray())
                foreach (GameObject go in Subtree(root)) yield return go;
        }

        internal static IEnumerable<Object> FindObjectsOfType(Type type)
        {
            foreach (GameObject go in AllInHierarchyOrder())
            {
                if (!go.activeInHierarchy) continue;
                if (type == typeof(GameObject)) { yield return go; continue; }
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed && (!(c is Behaviour b) || b.enabled)) yield return c;
            }
        }

        // ---- messages ----

        /// <summary>Calls a message method by name, whatever its access; returns what it returns.</summary>
        internal static object Send(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, 0);
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>SendMessage: a method with no parameter or with one; false when there is none.</summary>
        internal static bool Invoke(MonoBehaviour mb, string message, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, 1) ?? FindMethod(mb.GetType(), message, 0);
            if (m == null) return false;
            try
            {
                m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                if (found != null) break;
            }
            methodCache[key] = found;
            return found;
        }

        /// <summary>Awake once, then OnEnable, for a component whose object is active in the hierarchy.</summary>
        internal static void Wake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.enableNotified && mb.gameObject.activeInHierarchy && !mb.destroyed)
            {
                mb.enableNotified = true;
                Send(mb, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (!mb.enableNotified) return;
            mb.enableNotified = false;
            // This runs both when the object goes inactive and when only the component's enabled
            // flag is turned off, so both cases end the behaviour's coroutines here. Unity stops
            // them when the object is deactivated or destroyed, but it keeps them running when
            // just the component is disabled.
            StopCoroutines(mb);
            Send(mb, "OnDisable");
        }

        internal static void HierarchyActivityChanged(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (isActive == wasActive) return;
            foreach (GameObject g in Subtree(go).ToArray())
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb)) continue;
                    if (isActive && g.activeInHierarchy) Wake(mb);
                    else if (!isActive) Sleep(mb);
                }
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) Wake(mb);
            else Sleep(mb);
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj.destroyed) return;
            obj.destroyPending = true;
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void ProcessDestroyQueue(bool all)
        {
            var due = destroyQueue.Where(p => all || p.Value <= Time.time).ToList();
            foreach (var p in due) destroyQueue.Remove(p);
            foreach (var p in due) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                var subtree = Subtree(go).ToList();
                foreach (GameObject g in subtree)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb) Sleep(mb);
                foreach (GameObject g in subtree)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                else roots.Remove(go);
                foreach (GameObject g in subtree)
                {
                    foreach (Component c in g.components) Forget(c);
                    g.destroyed = true;
                }
                return;
            }
            Component component = obj as Component;
            if (component != null)
            {
                if (component is Transform) throw new UnityException("Destroying the transform component is not permitted.");
                if (component is MonoBehaviour mb)
                {
                    Sleep(mb);
                    if (mb.awoken) Send(mb, "OnDestroy");
                }
                component.gameObject.components.Remove(component);
                Forget(component);
                return;
            }
            obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                StopCoroutines(mb);
            }
        }

        // ---- scenes ----

        internal static void RequestSceneLoad(string name) { sceneToLoad = name; }

        static void LoadPendingScene()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject root in roots.ToArray())
                if (!root.keptOnLoad) DestroyNow(root);
            SceneManagement.SceneManager.Loaded(name);
        }

        // ---- coroutines ----

        class CoroutineRun
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object waitingOn;
            public Coroutine handle;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var run = new CoroutineRun { owner = owner, handle = new Coroutine() };
            run.stack.Push(routine);
            coroutines.Add(run);
            Advance(run);
            return run.handle;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (CoroutineRun run in coroutines.Where(r => r.owner == (object)owner).ToList()) Finish(run);
        }

        static void Finish(CoroutineRun run)
        {
            coroutines.Remove(run);
            run.handle.done = true;
        }

        static void RunCoroutines()
        {
            foreach (CoroutineRun run in coroutines.ToArray())
            {
                if (!coroutines.Contains(run)) continue;
                if (IsWaiting(run.waitingOn)) continue;
                Advance(run);
            }
        }

        static bool IsWaiting(object instruction)
        {
            if (instruction is WaitForSeconds wait) return Time.time < wait.until;
            if (instruction is Coroutine nested) return !nested.done;
            if (instruction is CustomYieldInstruction custom) return custom.keepWaiting;
            return false;
        }

        /// <summary>Runs the coroutine up to its next yield.</summary>
        static void Advance(CoroutineRun run)
        {
            while (run.stack.Count > 0)
            {
                IEnumerator top = run.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(run);
                    return;
                }
                if (!coroutines.Contains(run)) return;
                if (!more)
                {
                    run.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator inner)
                {
                    run.stack.Push(inner);
                    continue;
                }
                if (current is WaitForSeconds wait) wait.until = Time.time + wait.seconds;
                run.waitingOn = current;
                return;
            }
            Finish(run);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        internal float until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
}
