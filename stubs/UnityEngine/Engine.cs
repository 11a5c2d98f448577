// Stand-in for the Unity engine (UnityEngine): the runtime that Unity itself would be. It keeps the
// live objects, calls the scripts' messages in Unity's order (Awake, OnEnable, Start, FixedUpdate,
// Update, LateUpdate, OnDisable, OnDestroy, OnLevelWasLoaded), runs coroutines and Invoke, ends
// destroyed objects at the end of the frame, copies objects for Instantiate and loads the scenes
// that the host registers. The host (the example, the tests) drives it through the public members.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
        private static readonly List<Object> _destroyQueue = new List<Object>();
        private static readonly List<KeyValuePair<float, Object>> _timedDestroys = new List<KeyValuePair<float, Object>>();
        private static readonly List<KeyValuePair<string, Action>> _scenes = new List<KeyValuePair<string, Action>>();
        private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        private static List<GameObject> _pending;
        private static int _deferDepth;
        private static int _levelToLoad = -1;

        internal static bool BuildingAsset;
        internal static int LoadedLevel;

        /// <summary>Seconds of game time that each frame advances.</summary>
        public static float FrameTime = 1f / 30f;

        /// <summary>Set by Application.Quit: the host stops running frames.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Registers the next scene of the build list; its index is its place in the list.</summary>
        public static void AddScene(string name, Action build)
        {
            _scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        internal static int SceneIndex(string name)
        {
            return _scenes.FindIndex(s => s.Key == name);
        }

        internal static string SceneName(int index)
        {
            return index >= 0 && index < _scenes.Count ? _scenes[index].Key : null;
        }

        /// <summary>Loads the first scene of the list, as the player does at launch.</summary>
        public static void Boot()
        {
            LoadScene(0, false);
        }

        /// <summary>Ends every object and clears the scene list, time, input and the cached prefabs.</summary>
        public static void Shutdown()
        {
            foreach (GameObject go in _objects.Where(g => g.transform.parent == null).ToArray())
            {
                DestroyNow(go);
            }
            _objects.Clear();
            _behaviours.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _destroyQueue.Clear();
            _timedDestroys.Clear();
            _scenes.Clear();
            _levelToLoad = -1;
            LoadedLevel = 0;
            QuitRequested = false;
            PlayerPrefs.Flush();
            PlayerPrefs.Unload();
            Time.Reset();
            Input.Reset();
            Resources.Unload();
            Application.ResetEvents();
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count && !QuitRequested; i++)
            {
                Frame();
            }
        }

        public static void RunSeconds(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - FrameTime * 0.5f && !QuitRequested)
            {
                Frame();
            }
        }

        /// <summary>Runs frames until the condition holds or the seconds of game time pass.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            float end = Time.time + maxSeconds;
            while (!condition())
            {
                if (Time.time >= end || QuitRequested)
                {
                    return false;
                }
                Frame();
            }
            return true;
        }

        public static void Frame()
        {
            Time.Advance(FrameTime);
            RunStarts();
            // FixedUpdate runs exactly once per frame here, whatever FrameTime is, whereas Unity
            // runs it once per elapsed fixed timestep, which may be none or several per frame;
            // WaitForFixedUpdate follows the same once-per-frame beat.
            CallAll("FixedUpdate");
            ResumeCoroutines(typeof(WaitForFixedUpdate));
            CallAll("Update");
            RunInvokes();
            ResumeCoroutines(null);
            CallAll("LateUpdate");
            ResumeCoroutines(typeof(WaitForEndOfFrame));
            foreach (var due in _timedDestroys.Where(d => d.Key <= Time.time).ToArray())
            {
                _timedDestroys.Remove(due);
                _destroyQueue.Add(due.Value);
            }
            while (_destroyQueue.Count > 0)
            {
                Object obj = _destroyQueue[0];
                _destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            if (_levelToLoad >= 0)
            {
                int level = _levelToLoad;
                _levelToLoad = -1;
                LoadScene(level, true);
            }
            Input.EndFrame();
        }

        internal static void RequestLoad(int index)
        {
            _levelToLoad = index;
        }

        private static void LoadScene(int index, bool sendLoaded)
        {
            foreach (GameObject root in LiveObjects().Where(g => g.transform.parent == null && !g._dontDestroyOnLoad).ToArray())
            {
                DestroyNow(root);
            }
            LoadedLevel = index;
            BuildDeferred(_scenes[index].Value, true);
            if (sendLoaded)
            {
                foreach (MonoBehaviour mb in _behaviours.ToArray())
                {
                    if (!mb._destroyed && mb._awoken && mb.gameObject.activeInHierarchy)
                    {
                        CallMethod(mb, "OnLevelWasLoaded", index);
                    }
                }
            }
        }

        /// <summary>Runs a build with Awake held back until all of it stands, as a loaded scene or a copy.</summary>
        internal static void BuildDeferred(Action build, bool fillBlanks)
        {
            if (_deferDepth == 0)
            {
                _pending = new List<GameObject>();
            }
            _deferDepth++;
            try
            {
                build();
                if (fillBlanks)
                {
                    foreach (GameObject go in _pending.ToArray())
                    {
                        FillBlanks(go, 0);
                    }
                }
            }
            finally
            {
                _deferDepth--;
            }
            if (_deferDepth == 0)
            {
                List<GameObject> created = _pending;
                _pending = null;
                foreach (GameObject go in created)
                {
                    if (!go._destroyed && go.activeInHierarchy)
                    {
                        foreach (MonoBehaviour mb in go._components.OfType<MonoBehaviour>().ToArray())
                        {
                            AwakeAndEnable(mb);
                        }
                    }
                }
            }
        }

        internal static void Register(GameObject go)
        {
            if (go._isAsset)
            {
                return;
            }
            _objects.Add(go);
            if (_deferDepth > 0)
            {
                _pending.Add(go);
            }
        }

        internal static void Attach(GameObject go, Component component)
        {
            component._gameObject = go;
            go._components.Add(component);
            var mb = component as MonoBehaviour;
            if (mb == null || go._isAsset)
            {
                return;
            }
            _behaviours.Add(mb);
            if (_deferDepth == 0 && go.activeInHierarchy)
            {
                AwakeAndEnable(mb);
            }
            else if (_deferDepth > 0 && !_pending.Contains(go))
            {
                _pending.Add(go);
            }
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return _objects.Where(g => !g._destroyed);
        }

        internal static IEnumerable<GameObject> Subtree(GameObject go, bool includeInactive)
        {
            if (go._destroyed || (!includeInactive && !(go._isAsset ? go._activeSelf : go.activeInHierarchy)))
            {
                return Enumerable.Empty<GameObject>();
            }
            var found = new List<GameObject>();
            Walk(go, includeInactive, found);
            return found;
        }

        private static void Walk(GameObject go, bool includeInactive, List<GameObject> found)
        {
            found.Add(go);
            foreach (Transform child in go.transform._children)
            {
                if (!child._destroyed && (includeInactive || child.gameObject._activeSelf))
                {
                    Walk(child.gameObject, includeInactive, found);
                }
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in LiveObjects().Where(g => g.activeInHierarchy).ToArray())
            {
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                    continue;
                }
                foreach (Component c in go._components.ToArray())
                {
                    if (!c._destroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        internal static void Activate(GameObject go)
        {
            if (_deferDepth > 0)
            {
                return;
            }
            foreach (GameObject g in Subtree(go, false).ToArray())
            {
                foreach (MonoBehaviour mb in g._components.OfType<MonoBehaviour>().ToArray())
                {
                    AwakeAndEnable(mb);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (GameObject g in Subtree(go, true).ToArray())
            {
                foreach (MonoBehaviour mb in g._components.OfType<MonoBehaviour>().ToArray())
                {
                    if (mb._onEnableCalled)
                    {
                        mb._onEnableCalled = false;
                        CallMethod(mb, "OnDisable", null);
                    }
                    StopCoroutines(mb, c => true);
                }
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            var mb = behaviour as MonoBehaviour;
            if (mb == null || !mb._awoken || mb._destroyed || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (mb.enabled && !mb._onEnableCalled)
            {
                mb._onEnableCalled = true;
                CallMethod(mb, "OnEnable", null);
            }
            else if (!mb.enabled && mb._onEnableCalled)
            {
                mb._onEnableCalled = false;
                CallMethod(mb, "OnDisable", null);
            }
        }

        private static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (mb._destroyed || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!mb._awoken)
            {
                mb._awoken = true;
                CallMethod(mb, "Awake", null);
            }
            if (mb.enabled && !mb._onEnableCalled && !mb._destroyed && mb.gameObject.activeInHierarchy)
            {
                mb._onEnableCalled = true;
                CallMethod(mb, "OnEnable", null);
            }
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                MonoBehaviour[] due = _behaviours
                    .Where(mb => !mb._started && mb._awoken && !mb._destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                    .ToArray();
                if (due.Length == 0)
                {
                    return;
                }
                foreach (MonoBehaviour mb in due)
                {
                    if (!mb._started && !mb._destroyed && mb.isActiveAndEnabled)
                    {
                        mb._started = true;
                        if (CallMethod(mb, "Start", null) is IEnumerator routine)
                        {
                            StartCoroutine(mb, routine);
                        }
                    }
                }
            }
        }

        private static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                if (mb._started && !mb._destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    CallMethod(mb, message, null);
                }
            }
        }

        private static MethodInfo FindMethod(Type type, string name, bool withValue)
        {
            string key = type.FullName + ":" + name + ":" + withValue;
            MethodInfo found;
            if (_methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo[] candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition).ToArray();
                // A message sent without a value still reaches a method with one parameter, which
                // then gets null, whereas Unity logs an error and calls nothing.
                found = candidates.FirstOrDefault(m => m.GetParameters().Length == (withValue ? 1 : 0)) ?? candidates.FirstOrDefault();
                if (found != null)
                {
                    break;
                }
            }
            _methods[key] = found;
            return found;
        }

        /// <summary>Calls a script's method by name, as the engine's messages do; false when it has none.</summary>
        internal static object CallMethod(MonoBehaviour target, string name, object value)
        {
            return Call(target, name, value, out bool _);
        }

        private static object Call(MonoBehaviour target, string name, object value, out bool received)
        {
            MethodInfo method = FindMethod(target.GetType(), name, value != null);
            received = method != null;
            if (method == null)
            {
                return null;
            }
            object result = null;
            try
            {
                result = method.Invoke(target, method.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target);
                return null;
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e, target);
                return null;
            }
            return result;
        }

        internal static void Send(GameObject[] targets, string methodName, object value, SendMessageOptions options)
        {
            bool anyReceiver = false;
            foreach (GameObject go in targets)
            {
                if (go._destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (MonoBehaviour mb in go._components.OfType<MonoBehaviour>().ToArray())
                {
                    if (mb._destroyed)
                    {
                        continue;
                    }
                    object result = Call(mb, methodName, value, out bool received);
                    anyReceiver |= received;
                    if (result is IEnumerator routine)
                    {
                        StartCoroutine(mb, routine);
                    }
                }
            }
            if (!anyReceiver && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine couldn't be started because the routine is null");
                return null;
            }
            var coroutine = new Coroutine { Owner = owner, Routine = routine };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                coroutine.Done = true;
                return coroutine;
            }
            _coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine coroutine)
        {
            coroutine.StepFrame = Time.frameCount;
            bool more;
            try
            {
                more = coroutine.Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e, coroutine.Owner);
                more = false;
            }
            if (!more)
            {
                coroutine.Done = true;
                _coroutines.Remove(coroutine);
                return;
            }
            object current = coroutine.Routine.Current;
            coroutine.Waiting = current;
            if (current is WaitForSeconds wait)
            {
                coroutine.ResumeTime = Time.time + wait.Seconds;
            }
            else if (current is IEnumerator nested)
            {
                coroutine.Waiting = StartCoroutine(coroutine.Owner, nested);
            }
        }

        private static void ResumeCoroutines(Type phase)
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (c.Done)
                {
                    continue;
                }
                if (c.Owner._destroyed || !c.Owner.gameObject.activeInHierarchy)
                {
                    c.Done = true;
                    _coroutines.Remove(c);
                    continue;
                }
                object waiting = c.Waiting;
                bool ready;
                if (phase == typeof(WaitForEndOfFrame))
                {
                    ready = waiting is WaitForEndOfFrame;
                }
                else if (phase == typeof(WaitForFixedUpdate))
                {
                    ready = waiting is WaitForFixedUpdate && c.StepFrame < Time.frameCount;
                }
                else if (waiting is WaitForSeconds)
                {
                    ready = c.StepFrame < Time.frameCount && Time.time >= c.ResumeTime;
                }
                else if (waiting is Coroutine child)
                {
                    ready = child.Done && c.StepFrame < Time.frameCount;
                }
                else
                {
                    // Any other yielded object, an AsyncOperation among them, resumes on the next
                    // frame after Update, whereas Unity waits until such an operation is done.
                    ready = !(waiting is WaitForEndOfFrame) && !(waiting is WaitForFixedUpdate) && c.StepFrame < Time.frameCount;
                }
                if (ready)
                {
                    Step(c);
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in _coroutines.Where(c => c.Owner == (object)owner && match(c)).ToArray())
            {
                c.Done = true;
                _coroutines.Remove(c);
            }
        }

        private sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
            public float Rate;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            _invokes.Add(new InvokeEntry { Owner = owner, Method = method, Time = Time.time + delay, Rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            _invokes.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return _invokes.Any(i => i.Owner == (object)owner && i.Method == method);
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in _invokes.ToArray())
            {
                if (entry.Owner._destroyed)
                {
                    _invokes.Remove(entry);
                    continue;
                }
                if (entry.Time > Time.time || !_invokes.Contains(entry))
                {
                    continue;
                }
                if (entry.Rate > 0f)
                {
                    entry.Time += entry.Rate;
                }
                else
                {
                    _invokes.Remove(entry);
                }
                if (entry.Owner.gameObject.activeInHierarchy)
                {
                    CallMethod(entry.Owner, entry.Method, null);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (delay > 0f)
            {
                _timedDestroys.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
            }
            else if (!_destroyQueue.Contains(obj))
            {
                _destroyQueue.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
            {
                return;
            }
            var go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                GameObject[] all = Subtree(go, true).ToArray();
                foreach (GameObject g in all)
                {
                    foreach (Component c in g._components.ToArray())
                    {
                        EndComponent(c);
                    }
                }
                foreach (GameObject g in all)
                {
                    g._destroyed = true;
                    _objects.Remove(g);
                }
                Transform parent = go.transform.parent;
                if (parent != null)
                {
                    parent._children.Remove(go.transform);
                }
                return;
            }
            var component = obj as Component;
            if (component != null)
            {
                if (component is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + component.name + "'.");
                    return;
                }
                var mb = component as MonoBehaviour;
                if (mb != null && mb._onEnableCalled)
                {
                    mb._onEnableCalled = false;
                    CallMethod(mb, "OnDisable", null);
                }
                EndComponent(component);
                component.gameObject._components.Remove(component);
                return;
            }
            obj._destroyed = true;
        }

        private static void EndComponent(Component component)
        {
            var mb = component as MonoBehaviour;
            if (mb != null)
            {
                if (mb._awoken && !mb._destroyed)
                {
                    CallMethod(mb, "OnDestroy", null);
                }
                StopCoroutines(mb, c => true);
                CancelInvokes(mb, null);
                _behaviours.Remove(mb);
            }
            component._destroyed = true;
        }

        /// <summary>Instantiate: a deep copy of the object's tree, with references inside it pointed at the copies.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent, bool worldSpace)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                return original.Copy();
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy = null;
            BuildDeferred(() =>
            {
                copy = CopyTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                {
                    if (pair.Key is Component from && !(from is Transform))
                    {
                        Serialization.CopyFields(from, (Component)pair.Value, map);
                    }
                }
                if (parent != null)
                {
                    copy.transform.SetParent(parent, worldSpace);
                }
                if (position.HasValue)
                {
                    copy.transform.position = position.Value;
                    copy.transform.rotation = rotation.Value;
                }
            }, false);
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy._activeSelf = source._activeSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source._components.Where(c => !(c is Transform) && !c._destroyed))
            {
                var added = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b)
                {
                    ((Behaviour)added).SetEnabledSilently(b.enabled);
                }
                Attach(copy, added);
                map[c] = added;
            }
            foreach (Transform child in source.transform._children.ToArray())
            {
                if (child._destroyed)
                {
                    continue;
                }
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        /// <summary>
        /// Serialized fields of a component or GameObject type that are still null get blank objects,
        /// as the references wired in a scene would be; fields that the scripts assign themselves stay
        /// empty, as a loaded scene leaves them.
        /// </summary>
        internal static void FillBlanks(GameObject go, int depth)
        {
            if (depth > 3)
            {
                return;
            }
            foreach (MonoBehaviour mb in go._components.OfType<MonoBehaviour>().ToArray())
            {
                foreach (FieldInfo field in Serialization.SerializedFields(mb.GetType()))
                {
                    Type type = field.FieldType;
                    bool isObject = type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract);
                    if (!isObject || field.GetValue(mb) as Object != null || type == typeof(Transform) || Serialization.IsWrittenByCode(field, mb.GetType()))
                    {
                        continue;
                    }
                    // Unity leaves such unassigned references null; here each one gets a new child
                    // object named after the field, carrying a fresh component of the field's type
                    // whose own blank fields are filled in turn, until the depth passes three.
                    var blank = new GameObject(field.Name);
                    blank.transform.SetParent(go.transform, false);
                    if (type == typeof(GameObject))
                    {
                        field.SetValue(mb, blank);
                        continue;
                    }
                    field.SetValue(mb, blank.AddComponent(type));
                    if (type != mb.GetType())
                    {
                        FillBlanks(blank, depth + 1);
                    }
                }
            }
        }
    }
}
