// Stand-in for the Unity engine's player loop. EngineHost is the frame runner for the host and the
// tests; Engine keeps the scene, sends the messages (Awake, OnEnable, Start, Update, OnDisable,
// OnDestroy; found by reflection like the engine), steps coroutines and runs Destroy.
// Objects are live as soon as they are made, as at run time in the engine: to set inspector values
// before Awake, build under an inactive object and activate it afterwards.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public static class EngineHost
{
    public const float FrameTime = 1f / 60f;

    // Destroys every scene object and starts time, input, assets and prefs afresh.
    public static void Reset()
    {
        foreach (GameObject go in Engine.objects.ToArray()) if (go.transform.parentRaw is null) Engine.DestroyNow(go);
        Engine.objects.Clear();
        Engine.behaviours.Clear();
        Engine.coroutines.Clear();
        Engine.timedDestroys.Clear();
        Engine.prefabDepth = 0;
        Time.Reset();
        Input.Reset();
        Random.InitState(0);
        Resources.Forget();
        PlayerPrefs.Forget();
        SceneManagement.SceneManager.LastLoadedScene = null;
    }

    public static void Frame()
    {
        Time.Advance();
        Input.BeginFrame();
        foreach (MonoBehaviour b in Engine.behaviours.ToArray()) if (!b.started && Engine.Live(b)) { b.started = true; Engine.Send(b, "Start"); }
        foreach (MonoBehaviour b in Engine.behaviours.ToArray()) if (b.started && Engine.Live(b)) Engine.Send(b, "Update");
        Engine.StepCoroutines(false);
        Engine.StepCoroutines(true);
        Engine.FlushDestroys();
        Input.EndFrame();
    }

    // Runs the frames that cover that many seconds of unscaled time.
    public static void Run(float seconds)
    {
        for (int i = (int)Math.Ceiling(seconds / FrameTime - 0.001); i > 0; i--) Frame();
    }

    // While the returned scope is open, new GameObjects are prefabs: outside the scene, no messages.
    public static IDisposable Prefabs()
    {
        Engine.prefabDepth++;
        return new Scope();
    }

    sealed class Scope : IDisposable
    {
        public void Dispose() => Engine.prefabDepth--;
    }
}

internal static class Engine
{
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
    internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
    internal static readonly List<(Object obj, double at)> timedDestroys = new List<(Object, double)>();
    internal static int prefabDepth;
    static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

    internal static bool Live(MonoBehaviour b) => b.awoken && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

    // Calls the most derived message method, whatever its access; a thrown exception is logged.
    internal static void Send(MonoBehaviour b, string message)
    {
        if (!messages.TryGetValue((b.GetType(), message), out MethodInfo m))
        {
            for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            messages[(b.GetType(), message)] = m;
        }
        try
        {
            if (m?.Invoke(b, null) is IEnumerator e) b.StartCoroutine(e);
        }
        catch (TargetInvocationException ex)
        {
            Debug.LogException(ex.InnerException);
        }
    }

    internal static void Added(Component c)
    {
        if (!(c is MonoBehaviour b)) return;
        behaviours.Add(b);
        if (c.gameObject.activeInHierarchy) Wake(b);
    }

    static void Wake(MonoBehaviour b)
    {
        if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
        if (b.enabled && !b.onEnabled && !b.destroyed && b.gameObject.activeInHierarchy) { b.onEnabled = true; Send(b, "OnEnable"); }
    }

    static void Sleep(MonoBehaviour b)
    {
        if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
        StopCoroutines(b, c => true);
    }

    // Brings a cloned hierarchy into the scene.
    internal static void Register(GameObject go)
    {
        Enter(go);
        if (go.activeInHierarchy) Activate(go);
    }

    static void Enter(GameObject go)
    {
        go.inScene = true;
        objects.Add(go);
        foreach (Component c in go.components) if (c is MonoBehaviour b) behaviours.Add(b);
        foreach (Transform child in go.transform.children) Enter(child.gameObject);
    }

    internal static void ActiveChanged(GameObject go, bool was)
    {
        bool now = go.activeInHierarchy;
        if (was && !now) Deactivate(go);
        else if (!was && now) Activate(go);
    }

    static void Activate(GameObject go)
    {
        foreach (Component c in go.components.ToArray())
        {
            if (!go.activeInHierarchy) return;
            if (c is MonoBehaviour b) Wake(b);
        }
        foreach (Transform child in go.transform.children.ToArray()) if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
    }

    static void Deactivate(GameObject go)
    {
        foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour b) Sleep(b);
        foreach (Transform child in go.transform.children.ToArray()) if (child.gameObject.activeSelf) Deactivate(child.gameObject);
    }

    internal static void FlushDestroys()
    {
        List<(Object obj, double at)> due;
        while ((due = timedDestroys.FindAll(p => p.at <= Time.timeD)).Count > 0)
        {
            timedDestroys.RemoveAll(p => p.at <= Time.timeD);
            foreach (var p in due) DestroyNow(p.obj);
        }
    }

    internal static void DestroyNow(Object o)
    {
        if (o.destroyed) return;
        if (o is GameObject go)
        {
            if (go.activeInHierarchy) Deactivate(go);
            go.transform.parentRaw?.children.Remove(go.transform);
            go.transform.parentRaw = null;
            Kill(go);
            return;
        }
        if (o is MonoBehaviour b) Gone(b);
        (o as Component)?.gameObject.components.Remove((Component)o);
        o.destroyed = true;
    }

    static void Kill(GameObject go)
    {
        foreach (Component c in go.components.ToArray())
        {
            if (c is MonoBehaviour b) Gone(b);
            c.destroyed = true;
        }
        foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
        go.destroyed = true;
        objects.Remove(go);
    }

    static void Gone(MonoBehaviour b)
    {
        Sleep(b);
        if (b.awoken) Send(b, "OnDestroy");
        behaviours.Remove(b);
    }

    internal static IEnumerable<Object> Find(Type type, bool includeInactive)
    {
        foreach (GameObject go in objects.ToArray())
        {
            if (includeInactive || go.activeInHierarchy) foreach (Component c in go.components.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
        }
    }

    // Runs the coroutine to its first yield, as the engine does.
    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
        if (!owner.gameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
            return null;
        }
        var c = new Coroutine { owner = owner, root = routine };
        c.stack.Push(routine);
        coroutines.Add(c);
        Step(c);
        return c;
    }

    internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
    {
        foreach (Coroutine c in coroutines.FindAll(c => ReferenceEquals(c.owner, owner) && match(c)))
        {
            c.done = true;
            coroutines.Remove(c);
        }
    }

    // Resumes a coroutine until its next wait: a nested IEnumerator runs inside it, a finished one
    // resumes the coroutines that wait on it at once. waitFor holds a scaled time (double >= 0), minus
    // an unscaled time (double < 0), a WaitForEndOfFrame or a Coroutine; anything else waits a frame.
    static void Step(Coroutine c)
    {
        c.waitFor = null;
        while (!c.done)
        {
            IEnumerator top = c.stack.Peek();
            bool more = false;
            try
            {
                more = top.MoveNext();
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                c.stack.Clear();
                c.stack.Push(top);
            }
            if (c.done) return;
            if (!more)
            {
                c.stack.Pop();
                if (c.stack.Count > 0) continue;
                c.done = true;
                coroutines.Remove(c);
                foreach (Coroutine w in c.waiters) if (!w.done) Step(w);
                return;
            }
            object y = top.Current;
            if (y is IEnumerator nested) c.stack.Push(nested);
            else if (!(y is Coroutine other && other.done))
            {
                (y as Coroutine)?.waiters.Add(c);
                c.frame = Time.frameCount;
                c.waitFor = y is WaitForSeconds s ? Time.timeD + s.seconds : y is WaitForSecondsRealtime r ? -(Time.unscaledTimeD + r.seconds) - 1e-9 : y;
                return;
            }
        }
    }

    internal static void StepCoroutines(bool endOfFrame)
    {
        foreach (Coroutine c in coroutines.FindAll(c => endOfFrame ? c.waitFor is WaitForEndOfFrame : Ready(c))) if (!c.done) Step(c);
    }

    static bool Ready(Coroutine c)
    {
        if (c.frame >= Time.frameCount || c.waitFor is WaitForEndOfFrame || c.waitFor is Coroutine) return false;
        if (c.waitFor is double d) return d >= 0 ? Time.timeD >= d - 1e-6 : Time.unscaledTimeD >= -d - 1e-6;
        return true;
    }
}
