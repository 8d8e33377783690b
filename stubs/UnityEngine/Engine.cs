// Stand-in for the Unity engine's player loop: messages, coroutines, frames, destruction and scene
// loads. The public members of Engine are this stand-in's own host API (not Unity's): the host in
// example/ and the tests register scene builders, load the first scene, step frames and set input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The world lives in static lists and the host drives it. LoadScene destroys roots that are
    /// not kept, runs the builder with messages held back, then wakes the new roots. Step advances
    /// time, sends Start, Update and OnGUI by reflection, and resumes coroutines and tweens between
    /// them. Only after that does it destroy queued objects and load a requested scene. Changes in
    /// activation send OnEnable or OnDisable down the tree.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool building;
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        static int? pendingScene;

        /// <summary>Set by Application.Quit; the host stops reading commands.</summary>
        public static bool QuitRequested { get; internal set; }
        public static int CurrentScene { get; private set; } = -1;

        /// <summary>Every object in the world, active or not, in creation order.</summary>
        public static GameObject[] Objects => objects.ToArray();

        public static void RegisterScene(int index, string name, Action build) => scenes[index] = (name, build);

        /// <summary>Builds a scene now: the builder runs with messages held back, then Awake/OnEnable run.</summary>
        public static void LoadScene(int index)
        {
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(go);
            var before = new HashSet<GameObject>(objects);
            CurrentScene = index;
            building = true;
            try { scenes[index].build(); }
            finally { building = false; }
            foreach (var go in objects.Where(g => !before.Contains(g) && g.transform.parent == null).ToList())
                if (go.activeInHierarchy) WakeTree(go);
        }

        internal static void RequestScene(int index) => pendingScene = index;
        internal static void RequestScene(string name) =>
            pendingScene = scenes.First(s => s.Value.name == name).Key;

        /// <summary>Runs one frame of the given real length.</summary>
        public static void Step(float dt)
        {
            Time.frameCount++;
            Time.deltaTime = dt * Time.timeScale;
            Time.timeD += Time.deltaTime;
            Time.realtimeD += dt;

            // No FixedUpdate or LateUpdate is ever sent, unlike Unity.
            foreach (var b in Behaviours())
            {
                if (b.awoken && !b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled && !b.destroyed) Send(b, "Update");
            RunCoroutines();
            DG.Tweening.TweenEngine.Update(Time.deltaTime);
            foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled && !b.destroyed) Send(b, "OnGUI");

            foreach (var o in pendingDestroy.ToList()) DestroyNow(o);
            pendingDestroy.Clear();
            Input.EndFrame();
            if (pendingScene is int next)
            {
                pendingScene = null;
                LoadScene(next);
            }
        }

        /// <summary>Sets the mouse for the next frame: position on screen and whether the button is held.</summary>
        public static void SetMouse(Vector3 screenPosition, bool held)
        {
            Input.mousePosition = screenPosition;
            Input.mouseNow = held;
        }

        /// <summary>Holds a key down during the next frame only.</summary>
        public static void PressKey(KeyCode key) => Input.keys.Add(key);

        /// <summary>Empties the world: every object, coroutine, tween, timer and input goes.</summary>
        public static void Reset()
        {
            foreach (var go in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            pendingScene = null;
            CurrentScene = -1;
            DG.Tweening.TweenEngine.Clear();
            Time.timeScale = 1;
            Time.timeD = Time.realtimeD = 0;
            Time.frameCount = 0;
            Input.mouseNow = Input.mousePrev = false;
            Input.keys.Clear();
            QuitRequested = false;
            EventSystems.EventSystem.current = new EventSystems.EventSystem();
            AudioListener.volume = 1;
            PlayerPrefs.Reload();
        }

        static List<Behaviour> Behaviours()
        {
            var list = new List<Behaviour>();
            foreach (var go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (var c in go.components.ToArray()) if (c is Behaviour b) list.Add(b);
            return list;
        }

        internal static object Send(Component c, string message)
        {
            var key = (c.GetType(), message);
            if (!messageCache.TryGetValue(key, out var method))
            {
                for (Type t = c.GetType(); t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messageCache[key] = method;
            }
            if (method == null) return null;
            try { return method.Invoke(c, null); }
            catch (TargetInvocationException e)
            {
                // Unity logs a script's exception and carries on with the next one.
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || c.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void WakeTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                Wake(c);
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) WakeTree(child.gameObject);
        }

        static void SleepTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is Behaviour b && b.awoken && b.enabled) Send(b, "OnDisable");
            coroutines.RemoveAll(co => co.owner.gameObject == go);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) SleepTree(child.gameObject);
        }

        internal static void ActivationChanged(GameObject go, bool before)
        {
            if (building || go.destroyed || before == go.activeInHierarchy) return;
            if (before) SleepTree(go);
            else WakeTree(go);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) SleepTree(go);
                go.transform.parentRef?.children.Remove(go.transform);
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                coroutines.RemoveAll(co => co.owner == c);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            coroutines.RemoveAll(co => co.owner.gameObject == go);
            foreach (var c in go.components) c.destroyed = true;
            foreach (var child in go.transform.children.ToArray()) MarkDestroyed(child.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (!more) { co.done = true; return; }
            object y = co.routine.Current;
            co.waitingOn = y;
            co.startFrame = Time.frameCount;
            if (y is WaitForSeconds w) co.resumeAt = Time.timeD + w.seconds;
            if (y is WaitForSecondsRealtime r) co.resumeAt = Time.realtimeD + r.seconds;
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waitingOn)
            {
                case WaitForSeconds _: return Time.timeD + 1e-5 >= co.resumeAt;
                case WaitForSecondsRealtime _: return Time.realtimeD + 1e-5 >= co.resumeAt;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case AsyncOperation a: return a.isDone;
                default: return Time.frameCount > co.startFrame;
            }
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || !coroutines.Contains(co)) continue;
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
                if (Ready(co)) Advance(co);
                if (co.done) coroutines.Remove(co);
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class CustomYieldInstruction
    {
        public virtual bool keepWaiting => false;
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// This is always true, so a yielded operation resumes at the next check; in Unity it turns
        /// true only once the work ends.
        /// </summary>
        public virtual bool isDone => true;
    }

    public static class Time
    {
        internal static double timeD, realtimeD;
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        internal static bool mouseNow, mousePrev;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 is tracked; any other button always reads false, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseNow && !mousePrev;
        public static bool GetMouseButtonUp(int button) => button == 0 && !mouseNow && mousePrev;
        public static bool GetMouseButton(int button) => button == 0 && mouseNow;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// This matches GetKey because PressKey holds a key for one frame only; in Unity GetKeyDown
        /// is true just on the frame the key goes down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        internal static void EndFrame()
        {
            mousePrev = mouseNow;
            keys.Clear();
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        /// <summary>
        /// The fullscreen argument is ignored.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}

namespace UnityEngine.Assertions
{
    /// <summary>InstructorScript imports this namespace and calls nothing in it.</summary>
    public static class Assert { }
}
