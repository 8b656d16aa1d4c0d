// Stand-in for Unity's player loop: the scene's objects, Awake/OnEnable/Start/FixedUpdate/Update
// and the other messages found by name, coroutines, Destroy, Instantiate and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int deferred, frame;
        internal static bool opening;
        internal static string sceneName = "", pendingScene;

        internal static GameObject Root(Object o)
        {
            var t = o is GameObject g ? g.transform : ((Component)o).transform;
            while (t.parent != null) t = t.parent;
            return t.go;
        }

        internal static bool IsLive(GameObject go) => !go.destroyed && go.activeInHierarchy && !Root(go).isPrefab;
        internal static IEnumerable<GameObject> Scene() => objects.Where(IsLive).ToList();
        internal static IEnumerable<Component> Live(Type type) =>
            Scene().SelectMany(g => g.components.Where(type.IsInstanceOfType)).ToList();
        internal static IEnumerable<T> Live<T>() => Live(typeof(T)).Cast<T>();

        internal static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            return methods[(type, name, args)] = found;
        }

        // Calls a message as Unity does: an exception is logged and the frame goes on.
        internal static object Call(Component c, string name, params object[] args)
        {
            var m = Method(c.GetType(), name, args.Length);
            if (m == null) return null;
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static void Send(GameObject go, string name, params object[] args)
        {
            if (!IsLive(go)) return;
            foreach (var c in go.components.ToList()) Call(c, name, args);
        }

        internal static void SendMessage(GameObject go, string name, object value)
        {
            if (value == null) Send(go, name); else Send(go, name, value);
        }

        static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.SelectMany(c => Tree(c.go)));

        internal static Component AddComponent(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            Refresh(go);
            return c;
        }

        // Brings every component under go up to date: Awake once its object is live, OnEnable and
        // OnDisable as it goes live or not, and its coroutines stopped when its object goes inactive.
        internal static void Refresh(GameObject go)
        {
            if (deferred > 0) return;
            foreach (var g in Tree(go).ToList())
                foreach (var c in g.components.ToList())
                {
                    if (IsLive(g) && !c.awoken) { c.awoken = true; Call(c, "Awake"); }
                    bool live = IsLive(g); // Awake may have deactivated it
                    bool on = live && c is Behaviour b && b.enabled;
                    if (on && !c.enableSent) { c.enableSent = true; Call(c, "OnEnable"); }
                    else if (!on && c.enableSent) { c.enableSent = false; Call(c, "OnDisable"); }
                    if (!live) coroutines.RemoveAll(r => r.owner == c);
                }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.selfActive == value) return;
            go.selfActive = value;
            Refresh(go);
        }

        internal static void Flush()
        {
            if (deferred > 0) return;
            foreach (var go in objects.ToList().Where(g => g.transform.parent is null)) Refresh(go);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!(obj is null)) destroys.Add((obj, t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.go);
                go.transform.parent?.children.Remove(go.transform);
                foreach (var c in go.components.Where(c => !(c is Transform)).ToList()) DestroyNow(c);
                go.transform.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform here destroys its whole GameObject. Unity instead refuses
                // to destroy a Transform and logs an error.
                if (c is Transform) { DestroyNow(c.go); return; }
                if (c.enableSent) { c.enableSent = false; Call(c, "OnDisable"); }
                Call(c, "OnDestroy");
                coroutines.RemoveAll(r => r.owner == c);
                c.go.components.Remove(c);
            }
            obj.destroyed = true;
        }

        // Copies the object, its children and their components; the components' serialized fields
        // are copied, with references inside the copy pointing at the copy.
        internal static T Clone<T>(T original, Transform parent, (Vector3 position, Quaternion rotation)? place) where T : Object
        {
            var source = original is GameObject g ? g : ((Component)(Object)original).go;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            deferred++;
            var copy = CloneTree(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) Serialization.CopyFields(from, pair.Value, map);
            copy.name = source.name + "(Clone)";
            // With a parent, the copy keeps the original's local position and rotation, and any
            // given place is ignored. Unity's Instantiate with a position, rotation and parent
            // instead puts the copy at that world position.
            if (parent != null) copy.transform.SetParent(parent, false);
            else if (place.HasValue) { copy.transform.position = place.Value.position; copy.transform.rotation = place.Value.rotation; }
            else { copy.transform.position = source.transform.position; copy.transform.rotation = source.transform.rotation; }
            deferred--;
            Refresh(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0])
            {
                tag = source.tag, layer = source.layer, selfActive = source.selfActive
            };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.go = copy;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (var child in source.transform.children)
                CloneTree(child.go, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!IsLive(owner.go))
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        // Runs the coroutine to its next yield: null or a number waits a frame, WaitForSeconds waits
        // that much scaled time, and a nested IEnumerator or Coroutine runs to its end first.
        static void Advance(Coroutine co)
        {
            co.steppedFrame = frame;
            co.waitFor = null;
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; co.stack.Clear(); }
                if (!more) { if (co.stack.Count > 0) co.stack.Pop(); continue; }
                switch (top.Current)
                {
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    case Coroutine other when !other.done: co.waitFor = other; return;
                    case Coroutine _: continue;
                    case WaitForSeconds wait: co.resumeTime = Time.time + wait.seconds; return;
                    default: co.resumeTime = 0; return;
                }
            }
            co.done = true;
        }

        static void TickCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done || co.steppedFrame == frame) continue;
                if (co.waitFor != null ? !co.waitFor.done : Time.time < co.resumeTime - 1e-5f) continue;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static List<Behaviour> Running() =>
            Scene().SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.enabled).ToList();

        static void Each(List<Behaviour> list, string message)
        {
            foreach (var b in list)
            {
                if (b.destroyed || !b.isActiveAndEnabled || !IsLive(b.go)) continue;
                if (!b.started) { b.started = true; if (Call(b, "Start") is IEnumerator routine) StartCoroutine((MonoBehaviour)b, routine); }
                if (message != null) Call(b, message);
            }
        }

        internal static void Step(float dt)
        {
            Open();
            Flush();
            frame++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Each(Running(), null);
            // FixedUpdate and the physics step run once per frame with the whole frame's scaled
            // delta, and not at all while that delta is 0. Unity instead runs them on a fixed
            // timestep, zero or more times per frame.
            if (Time.deltaTime > 0)
            {
                Each(Running(), "FixedUpdate");
                Physics2D.Step(Time.deltaTime);
            }
            Each(Running(), "Update");
            TickCoroutines();
            for (int i = 0; i < destroys.Count; i++)
                destroys[i] = (destroys[i].obj, destroys[i].time - Time.deltaTime);
            foreach (var d in destroys.Where(d => d.time <= 1e-5f).ToList()) { destroys.Remove(d); DestroyNow(d.obj); }
            if (pendingScene != null) LoadScene();
        }

        // Ends the wait for the first frame that follows a Reset.
        static void Open()
        {
            if (opening) { opening = false; deferred--; }
        }

        // Everything not kept by DontDestroyOnLoad goes, the scene's builder makes its objects, they
        // wake, and sceneLoaded is raised.
        internal static void LoadScene()
        {
            Open();
            string name = pendingScene;
            pendingScene = null;
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (var go in objects.Where(g => g.transform.parent is null && !g.kept && !g.isPrefab).ToList()) DestroyNow(go);
            sceneName = name;
            deferred++;
            try { build(); } finally { deferred--; }
            Flush();
            SceneManager.RaiseLoaded(name);
        }

        // Clears the whole world without sending any message, then defers Awake until the first
        // frame, so that objects built before it wake as a loaded scene's objects do.
        internal static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            deferred = 1;
            opening = true;
            coroutines.Clear();
            destroys.Clear();
            Physics2D.contacts.Clear();
            SceneManager.ClearLoaded();
            pendingScene = null;
            sceneName = "";
            Time.time = 0;
            Time.timeScale = 1;
            Input.Hold(new KeyCode[0]);
            Input.Hold(new KeyCode[0]);
            Application.quitRequested = false;
        }
    }
}
