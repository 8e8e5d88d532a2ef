// Stand-in for the Unity engine (UnityEngine): the player loop (frames, life cycle, coroutines, time, input),
// blank placeholders for prefabs and Instantiate. Engine.Step and Engine.Reset are the stand-in's own, not Unity's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Runs the frames. The host and the tests call only Step and Reset.</summary>
    public static class Engine
    {
        /// <summary>Elements a blank placeholder gives an array of engine objects: every index the game uses fits.</summary>
        internal const int BlankArrayLength = 72;
        /// <summary>How deep blank placeholders fill the serialized fields of the components they carry.</summary>
        internal const int MaxBlankDepth = 3;

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        /// <summary>Counts the fresh starts, so that the service stand-ins start afresh too.</summary>
        internal static int s_Generation;
        private static readonly List<Action> s_NextFrame = new List<Action>();
        private static Dictionary<string, Type> s_Classes;
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Runs one frame of the given length (seconds); the keys are down during this frame.</summary>
        public static void Step(float deltaTime, params KeyCode[] keysDown)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            // Unlike Unity, deltaTime is not capped by a maximum delta time, so a long step
            // reaches time, coroutines and tweens whole.
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.s_Down = keysDown ?? new KeyCode[0];

            Action[] actions = s_NextFrame.ToArray();
            s_NextFrame.Clear();
            foreach (Action a in actions) a();

            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Live && !mb.m_Started && !mb.m_Destroyed)
                {
                    mb.m_Started = true;
                    if (Call(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine, null);
                }
            }
            // FixedUpdate runs exactly once in each frame whose scaled delta is positive, while
            // Unity runs it zero or more times a frame at a fixed timestep.
            if (Time.deltaTime > 0) CallAll("FixedUpdate");
            CallAll("Update");

            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy) co.m_Done = true;
                else if (Ready(co)) Advance(co);
            }
            s_Coroutines.RemoveAll(co => co.m_Done);
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);

            DG.Tweening.DOTween.Tick(Time.deltaTime, deltaTime);
            Input.s_Down = new KeyCode[0];
        }

        /// <summary>Starts afresh: every object destroyed, time and input reset, saved preferences read again.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_NextFrame.Clear();
            DG.Tweening.DOTween.Clear();
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            Input.s_Down = new KeyCode[0];
            Application.targetFrameRate = -1;
            PlayerPrefs.s_Prefs = null;
            s_Generation++;
        }

        /// <summary>Runs the action at the start of the next frame.</summary>
        internal static void NextFrame(Action action) { s_NextFrame.Add(action); }

        private static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Live && mb.m_Started && !mb.m_Destroyed) Call(mb, message);
            }
        }

        internal static object Call(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, 0);
            return m == null ? null : Invoke(mb, m, null);
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>The method of that name and parameter count, private or inherited, as Unity finds its messages.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            MethodInfo found;
            if (s_Methods.TryGetValue((type, name, parameters), out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            }
            s_Methods[(type, name, parameters)] = found;
            return found;
        }

        internal static object Convert(object value, Type type)
        {
            if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return Enum.ToObject(type, value);
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
            {
                foreach (Transform child in list[i].transform.m_Children) list.Add(child.gameObject);
            }
            return list;
        }

        /// <summary>Brings the life cycle of the objects under root (or of one component) up to date with their activity.</summary>
        internal static void Refresh(GameObject root, Component only = null)
        {
            if (root.m_IsAsset || root.m_Destroyed) return;
            foreach (GameObject go in Subtree(root))
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_Destroyed || (only != null && c != only)) continue;
                    if (go.activeInHierarchy && !mb.m_Awoken)
                    {
                        mb.m_Awoken = true;
                        s_Behaviours.Add(mb);
                        Call(mb, "Awake");
                    }
                    bool live = go.activeInHierarchy && mb.m_Enabled && !mb.m_Destroyed;
                    if (live && !mb.m_Live)
                    {
                        mb.m_Live = true;
                        Call(mb, "OnEnable");
                    }
                    else if (!live && mb.m_Live)
                    {
                        mb.m_Live = false;
                        Call(mb, "OnDisable");
                    }
                    if (!go.activeInHierarchy) mb.StopAllCoroutines();
                }
            }
        }

        internal static void DestroyTree(GameObject root)
        {
            List<GameObject> all = Subtree(root);
            foreach (GameObject go in all)
            {
                foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
                go.m_Destroyed = true;
                s_Objects.Remove(go);
            }
            Transform t = root.transform;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            t.m_Parent = null;
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.m_Live)
                {
                    mb.m_Live = false;
                    Call(mb, "OnDisable");
                }
                if (mb.m_Awoken) Call(mb, "OnDestroy");
                mb.StopAllCoroutines();
            }
            c.m_Destroyed = true;
            if (!(c is Transform)) c.m_GameObject.m_Components.Remove(c);
        }

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_Owner = owner, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        private static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.m_Done = true;
                    return;
                }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    co.m_Done = co.m_Stack.Count == 0;
                    continue;
                }
                object wait = top.Current;
                if (wait is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = wait;
                co.m_WaitFrame = Time.frameCount;
                if (wait is WaitForSeconds seconds) co.m_WaitUntil = Time.time + seconds.m_Seconds;
                return;
            }
        }

        private static bool Ready(Coroutine co)
        {
            if (co.m_WaitFrame >= Time.frameCount) return false;
            switch (co.m_Wait)
            {
                case WaitForSeconds _: return Time.time >= co.m_WaitUntil - 1e-4f;
                case Coroutine other: return other.m_Done;
                case AsyncOperation operation: return operation.isDone;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                // Any other yielded value, null included, resumes on the next frame after Update;
                // Unity resumes WaitForEndOfFrame at the end of the current frame and
                // WaitForFixedUpdate after a fixed step.
                default: return true;
            }
        }

        #endregion

        #region Blank placeholders and Instantiate

        internal static GameObject NewBlank(string name, Transform parent)
        {
            GameObject go = new GameObject(name, parent.gameObject.m_IsAsset);
            go.m_IsBlank = true;
            go.m_BlankDepth = parent.gameObject.m_BlankDepth + 1;
            go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>A prefab placeholder: an asset object of that name carrying the game's MonoBehaviour of that name, if any.</summary>
        internal static GameObject NewPrefab(string name)
        {
            if (s_Classes == null)
            {
                s_Classes = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a != typeof(Engine).Assembly)
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                    .Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract)
                    .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());
            }
            GameObject go = new GameObject(name, true);
            go.m_IsBlank = true;
            Type type;
            if (s_Classes.TryGetValue(name, out type)) go.AddComponent(type);
            return go;
        }

        /// <summary>Fills the serialized fields of a component on a blank placeholder, as a prefab pointing at blank objects would.</summary>
        internal static void Fill(Component c, int depth)
        {
            if (c.GetType().Assembly == typeof(Engine).Assembly || depth > MaxBlankDepth) return;
            FillFields(c, c.GetType(), c.transform, 0);
        }

        private static void FillFields(object target, Type type, Transform owner, int nesting)
        {
            foreach (FieldInfo f in SerializedFields(type))
            {
                Type ft = f.FieldType;
                object value = f.GetValue(target);
                Type element = ft.IsArray ? ft.GetElementType() : IsList(ft) ? ft.GetGenericArguments()[0] : null;
                if (ft == typeof(string))
                {
                    if (value == null) f.SetValue(target, "");
                }
                else if (typeof(Object).IsAssignableFrom(ft))
                {
                    if ((Object)value == null) f.SetValue(target, Blank(ft, f.Name, owner));
                }
                else if (element != null && typeof(Object).IsAssignableFrom(element))
                {
                    IList list = (IList)value;
                    if (list == null || list.Count == 0)
                    {
                        list = ft.IsArray ? Array.CreateInstance(element, BlankArrayLength) : (IList)Activator.CreateInstance(ft);
                        if (!ft.IsArray) for (int i = 0; i < BlankArrayLength; i++) list.Add(null);
                    }
                    for (int i = 0; i < list.Count; i++)
                    {
                        if ((Object)list[i] == null) list[i] = Blank(element, f.Name + "[" + i + "]", owner);
                    }
                    f.SetValue(target, list);
                }
                else if (element != null)
                {
                    if (value == null) f.SetValue(target, ft.IsArray ? Array.CreateInstance(element, 0) : Activator.CreateInstance(ft));
                }
                else if (!ft.IsValueType && nesting < 3)
                {
                    if (value == null) f.SetValue(target, value = New(ft));
                    FillFields(value, ft, owner, nesting + 1);
                }
            }
        }

        private static Object Blank(Type type, string name, Transform owner)
        {
            if (type == typeof(GameObject)) return NewBlank(name, owner);
            if (type == typeof(UI.Graphic)) type = typeof(UI.Image);
            if (type.IsAbstract) return null;
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = NewBlank(name, owner);
                return typeof(Transform).IsAssignableFrom(type) ? go.transform : go.GetComponent(type);
            }
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        /// <summary>A new instance, as Unity's serializer makes one: through the parameterless constructor where there is one.</summary>
        internal static object New(Type t)
        {
            return t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        private static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        private static bool IsSerializable(Type t)
        {
            if (t.IsArray) return IsSerializable(t.GetElementType());
            if (IsList(t)) return IsSerializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Assembly == typeof(Engine).Assembly)
                || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericTypeDefinition);
        }

        /// <summary>The fields Unity serializes: public or [SerializeField], of a serializable type, from the type up to MonoBehaviour.</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                    {
                        yield return f;
                    }
                }
            }
        }

        /// <summary>Instantiate: copies the object and its children, their components and serialized fields, then wakes the copy.</summary>
        internal static GameObject Clone(GameObject source, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, parent, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            }
            Refresh(root);
            return root;
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, false);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.tag = source.tag;
            go.m_IsBlank = source.m_IsBlank;
            go.m_BlankDepth = source.m_BlankDepth;
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null)
            {
                go.transform.m_Parent = parent;
                parent.m_Children.Add(go.transform);
            }
            foreach (Component c in source.m_Components.Skip(1))
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.m_Children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            if (copy is Behaviour b) b.m_Enabled = ((Behaviour)source).m_Enabled;
            for (Type t = source.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (engine || (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                    {
                        f.SetValue(copy, CopyValue(f.GetValue(source), map, 0));
                    }
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int nesting)
        {
            // A null reference to a plain serializable class stays null in the copy, whereas
            // Unity's serializer gives such fields a fresh instance.
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = value.GetType();
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, nesting), i);
                return copy;
            }
            if (IsList(t))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map, nesting));
                return copy;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false) || nesting > 5) return value;
            object result = New(t);
            foreach (FieldInfo f in SerializedFields(t)) f.SetValue(result, CopyValue(f.GetValue(value), map, nesting + 1));
            return result;
        }

        #endregion
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Only these two keys exist here; Unity's KeyCode has many more.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        internal static KeyCode[] s_Down = new KeyCode[0];

        public static bool GetKeyDown(KeyCode key) { return Array.IndexOf(s_Down, key) >= 0; }
        /// <summary>
        /// Always the origin, unlike Unity, which reports the pointer's screen position.
        /// </summary>
        public static Vector3 mousePosition { get { return Vector3.zero; } }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_WaitFrame;
        internal float m_WaitUntil;
        internal bool m_Done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }
}
