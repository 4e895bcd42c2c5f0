// Stand-in for the Unity engine's player loop. The host (the example's console program, or a test)
// calls Step for each frame, PressKey and SetTouch for input, and DestroyAll to start a fresh scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Tuple<MonoBehaviour, string, double>> invokes = new List<Tuple<MonoBehaviour, string, double>>();
        static readonly List<Tuple<Object, double>> destroys = new List<Tuple<Object, double>>();
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
        static readonly HashSet<GameObject> live = new HashSet<GameObject>();
        static int frame;
        static double time;

        // One frame: Start where due, Update, invokes and coroutines due, end-of-frame coroutines, pending destroys.
        public static void Step(float deltaTime)
        {
            frame++;
            time += deltaTime;
            Time.time = (float)time;
            Time.deltaTime = deltaTime;
            Input.BeginFrame();

            Behaviour[] due;
            while ((due = Behaviours().Where(b => b.isOn && !b.started).ToArray()).Length > 0)
            {
                foreach (Behaviour b in due)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (Behaviour b in Behaviours())
            {
                if (b.isOn && b.started && !b.destroyed) Send(b, "Update");
            }

            foreach (var invoke in invokes.Where(i => i.Item3 <= time).ToArray())
            {
                invokes.Remove(invoke);
                MethodInfo method = Find(invoke.Item1.GetType(), invoke.Item2);
                if (invoke.Item1 && method != null) Call(invoke.Item1, method);
            }

            RunCoroutines(false);
            RunCoroutines(true);

            foreach (var destroy in destroys.Where(d => d.Item2 <= time).ToArray())
            {
                destroys.Remove(destroy);
                DestroyNow(destroy.Item1);
            }
            objects.RemoveAll(o => o.destroyed);
            Input.EndFrame();
        }

        public static void PressKey(KeyCode key)
        {
            Input.pendingKeys.Add(key);
        }

        // A touch at a screen position, seen by Input during the next frame only.
        public static void SetTouch(TouchPhase phase, Vector2 screenPosition)
        {
            Input.pendingTouch = new Touch { phase = phase, position = screenPosition };
        }

        public static void DestroyAll()
        {
            foreach (GameObject go in Live().Where(o => ReferenceEquals(o.transform.parent, null)))
            {
                DestroyNow(go);
            }
            objects.Clear();
            live.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            Input.EndFrame();
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            live.Add(go);
        }

        internal static GameObject[] Live()
        {
            return objects.Where(o => !o.destroyed).ToArray();
        }

        static Behaviour[] Behaviours()
        {
            return Live().SelectMany(o => o.components).OfType<Behaviour>().ToArray();
        }

        static MethodInfo Find(Type type, string name)
        {
            var key = Tuple.Create(type, name);
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = type; found == null && t != typeof(Behaviour); t = t.BaseType)
                {
                    found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[key] = found;
            }
            return found;
        }

        static void Call(Object target, MethodInfo method)
        {
            try
            {
                method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static void Send(Behaviour b, string message)
        {
            MethodInfo method = Find(b.GetType(), message);
            // A Start or other message that returns IEnumerator is called here, but its result is
            // dropped, so its body never runs, unlike Unity, which runs such a message as a
            // coroutine.
            if (method != null) Call(b, method);
        }

        // Brings Awake, OnEnable and OnDisable up to date for an object and everything under it.
        internal static void Refresh(GameObject go)
        {
            if (!live.Contains(go) || go.destroyed) return;
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
            {
                if (go.activeInHierarchy && !b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                bool on = go.activeInHierarchy && b.enabled && !b.destroyed;
                if (on && !b.isOn)
                {
                    b.isOn = true;
                    Send(b, "OnEnable");
                }
                else if (!on && b.isOn)
                {
                    b.isOn = false;
                    Send(b, "OnDisable");
                    if (!go.activeInHierarchy) StopCoroutines(b);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            foreach (GameObject go in map.Values.OfType<GameObject>())
            {
                Register(go);
            }
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            Refresh(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.tag, source.activeSelf);
            map[source] = copy;
            foreach (Component c in source.components.Where(c => !c.destroyed))
            {
                var made = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(made);
                map[c] = made;
                if (c is Behaviour) ((Behaviour)made).enabled = ((Behaviour)c).enabled;
            }
            Transform from = source.transform, to = copy.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            foreach (Transform child in from.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parentTransform = to;
                to.children.Add(childCopy.transform);
            }
            return copy;
        }

        // Copies the public fields of a component, pointing references into the copied hierarchy at their copies.
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
            {
                // Only public fields are copied here, and each array gets a shallow clone while
                // lists and other objects are shared by reference. Unity also copies private
                // fields marked SerializeField and gives the clone its own copies of serializable
                // classes and lists.
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(from);
                    Array array = value as Array;
                    if (array != null)
                    {
                        array = (Array)array.Clone();
                        for (int i = 0; i < array.Length; i++) array.SetValue(Remap(array.GetValue(i), map), i);
                        value = array;
                    }
                    field.SetValue(to, Remap(value, map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object copy;
            return value is Object && map.TryGetValue((Object)value, out copy) ? copy : value;
        }

        internal static void ScheduleDestroy(Object obj, float seconds)
        {
            destroys.Add(Tuple.Create(obj, time + seconds));
        }

        /// <summary>
        /// Nothing here sends OnDestroy. A destroyed component or object gets at most OnDisable,
        /// unlike Unity, which also calls OnDestroy on a behaviour that had been active.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.SetActive(false);
                go.transform.SetParent(null, false);
                MarkDestroyed(go);
            }
            else if (obj is Component && !(obj is Transform))
            {
                var c = (Component)obj;
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is Behaviour && ((Behaviour)c).isOn) Send((Behaviour)c, "OnDisable");
                StopCoroutines(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            live.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                StopCoroutines(c);
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(Component owner)
        {
            foreach (Coroutine co in coroutines.Where(c => ReferenceEquals(c.owner, owner)))
            {
                co.done = true;
            }
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float seconds)
        {
            invokes.Add(Tuple.Create(owner, methodName, time + seconds));
        }

        // Runs the coroutine to its next yield and notes what it waits for.
        static void Advance(Coroutine co)
        {
            object yielded;
            try
            {
                if (!co.routine.MoveNext())
                {
                    co.done = true;
                    return;
                }
                yielded = co.routine.Current;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                co.done = true;
                return;
            }
            co.frame = frame;
            co.waitingOn = yielded as Coroutine;
            if (yielded is WaitForSeconds)
            {
                co.wait = Coroutine.Wait.Seconds;
                co.resumeAt = time + ((WaitForSeconds)yielded).seconds;
            }
            else if (yielded is WaitForEndOfFrame) co.wait = Coroutine.Wait.EndOfFrame;
            else if (co.waitingOn != null && !co.waitingOn.done) co.wait = Coroutine.Wait.Other;
            else co.wait = Coroutine.Wait.NextFrame;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                bool ready = endOfFrame ? co.wait == Coroutine.Wait.EndOfFrame
                    : (co.wait == Coroutine.Wait.NextFrame && co.frame < frame)
                    || (co.wait == Coroutine.Wait.Seconds && co.resumeAt <= time)
                    || (co.wait == Coroutine.Wait.Other && co.waitingOn.done);
                if (ready) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }
    }
}
