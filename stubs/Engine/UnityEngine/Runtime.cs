// Stand-in for the Unity player loop: live objects, scenes, lifecycle messages, scene wiring, Instantiate, Destroy, coroutines and the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Runtime
    {
        private const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal const int DontDestroyScene = -1;
        internal static Scene ActiveScene = new Scene(0, "");
        internal static int PrefabDepth;

        private static readonly List<GameObject> live = new List<GameObject>();
        private static readonly List<Scene> scenes = new List<Scene> { ActiveScene };
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly HashSet<Component> awoken = new HashSet<Component>();
        private static readonly HashSet<Component> started = new HashSet<Component>();
        private static readonly List<Component> awakeLater = new List<Component>();
        private static int deferAwake;
        private static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly HashSet<Type> wiring = new HashSet<Type>();
        private static readonly Dictionary<FieldInfo, bool> filledByOwnCode = new Dictionary<FieldInfo, bool>();
        private static int nextSceneHandle = 1;

        internal static IEnumerable<GameObject> LiveObjects() => live.Where(g => !g.destroyed).ToArray();

        internal static void Register(GameObject go) => live.Add(go);

        internal static object Create(Type type)
        {
            object o = RuntimeHelpers.GetUninitializedObject(type);
            ConstructorInfo ctor = type.GetConstructor(All, null, Type.EmptyTypes, null);
            ctor?.Invoke(o, null);
            return o;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(All | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            methods[(type, name)] = m;
            return m;
        }

        internal static void Send(Object c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m == null || m.GetParameters().Length != 0) return;
            try
            {
                object result = m.Invoke(c, null);
                if (result is IEnumerator routine && message == "Start" && c is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        // ---- lifecycle ----

        internal static void OnComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (!c.gameObject.activeInHierarchy) return;
            if (deferAwake > 0) awakeLater.Add(c);
            else AwakeAndEnable(c);
        }

        private static void AwakeAndEnable(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (awoken.Add(c)) Send(c, "Awake");
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
        }

        internal static void OnActiveChanged(GameObject go, bool nowActive)
        {
            var all = go.GetComponentsInChildren(typeof(Component), true).Where(c => c.gameObject.activeInHierarchy == nowActive).ToList();
            if (nowActive)
            {
                foreach (Component c in all)
                {
                    if (deferAwake > 0) { if (!awakeLater.Contains(c)) awakeLater.Add(c); }
                    else AwakeAndEnable(c);
                }
            }
            else
            {
                foreach (Component c in all)
                {
                    if (c is Behaviour b && b.enabled && awoken.Contains(c)) Send(c, "OnDisable");
                    if (c is MonoBehaviour mb) StopAllCoroutines(mb);
                }
            }
        }

        internal static void OnEnabledChanged(Behaviour b, bool enabled)
        {
            if (!awoken.Contains(b))
            {
                if (enabled) AwakeAndEnable(b);
                return;
            }
            Send(b, enabled ? "OnEnable" : "OnDisable");
        }

        internal static void BeginDeferAwake() => deferAwake++;

        internal static void EndDeferAwake()
        {
            if (--deferAwake > 0) return;
            var pending = awakeLater.ToList();
            awakeLater.Clear();
            foreach (Component c in pending) if (!c.destroyed && c.gameObject.activeInHierarchy && awoken.Add(c)) Send(c, "Awake");
            foreach (Component c in pending) if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
        }

        // ---- scene wiring: what the inspector would have set ----

        private static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null);

        /// <summary>
        /// Fills each serialized field that is still null with a made object, where Unity leaves an
        /// unassigned field null: for a Button field named okButton, a child game object okButton
        /// is added under the owner with a new Button on it, and a Transform or GameObject field
        /// gets just that child.
        /// </summary>
        internal static void Wire(Component c)
        {
            Type type = c.GetType();
            if (type.Assembly == typeof(Runtime).Assembly || !wiring.Add(type)) return;
            try
            {
                for (Type t = type; t != null && t.Assembly != typeof(Runtime).Assembly; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly))
                    {
                        if (!IsSerialized(f) || f.GetValue(c) != null || FilledByOwnCode(f)) continue;
                        object value = MakeFieldValue(f.FieldType, f.Name, c);
                        if (value != null) f.SetValue(c, value);
                    }
                }
            }
            finally
            {
                wiring.Remove(type);
            }
        }

        /// <summary>
        /// A field that a method of its class both reads and sets, as "if it is null, fill it"
        /// does, is left for that code to fill.
        /// </summary>
        private static bool FilledByOwnCode(FieldInfo f)
        {
            if (!filledByOwnCode.TryGetValue(f, out bool filled))
                filledByOwnCode[f] = filled = f.DeclaringType.GetMethods(All | BindingFlags.DeclaredOnly)
                    .Select(m => m.GetMethodBody()?.GetILAsByteArray())
                    .Any(il => il != null && HasFieldOp(il, 0x7B, f) && HasFieldOp(il, 0x7D, f));
            return filled;
        }

        /// <summary>Whether the IL holds the opcode (ldfld 0x7B, stfld 0x7D) with the field's token.</summary>
        private static bool HasFieldOp(byte[] il, byte opcode, FieldInfo f)
        {
            for (int i = 0; i + 4 < il.Length; i++)
                if (il[i] == opcode && BitConverter.ToInt32(il, i + 1) == f.MetadataToken) return true;
            return false;
        }

        private static object MakeFieldValue(Type type, string name, Component owner)
        {
            if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters) return null;
            if (type == typeof(GameObject)) return Child(owner, name).gameObject;
            if (type == typeof(Transform) || type == typeof(RectTransform)) return Child(owner, name);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (wiring.Contains(type)) return null;
                return Child(owner, name).gameObject.AddComponent(type);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return null;
            // Other asset fields, such as a Material, get a blank object named after the field,
            // while ScriptableObject fields stay null.
            if (typeof(Object).IsAssignableFrom(type))
            {
                var asset = (Object)Create(type);
                asset.name = name;
                return asset;
            }
            return null;
        }

        private static Transform Child(Component owner, string name)
        {
            var go = new GameObject(name, owner.gameObject.isPrefab);
            go.transform.SetParent(owner.transform, false);
            return go.transform;
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // A null original fails here with a NullReferenceException from GetType; Unity's
            // Instantiate throws an ArgumentException for a null original.
            if (source == null)
            {
                var copy = (Object)Create(original.GetType());
                CopyFields(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            BeginDeferAwake();
            GameObject clone;
            try
            {
                clone = CloneTree(source, map);
                clone.name = source.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, map);
                if (parent != null) clone.transform.SetParent(parent, worldPositionStays);
                else clone.SceneHandle = ActiveScene.handle;
                foreach (var pair in map.ToArray())
                    if (pair.Value is Component c && !(c is Transform)) OnComponentAdded(c);
            }
            finally
            {
                EndDeferAwake();
            }
            return original is GameObject ? clone : (Object)map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
            if (!src.activeSelf) go.SetActive(false);
            map[src] = go;
            map[src.transform] = go.transform;
            var st = (RectTransform)src.transform;
            var dt = (RectTransform)go.transform;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            dt.sizeDelta = st.sizeDelta;
            dt.anchorMin = st.anchorMin;
            dt.anchorMax = st.anchorMax;
            dt.pivot = st.pivot;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.Children())
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        /// <summary>
        /// Copies every instance field, private fields without SerializeField included; Unity's
        /// Instantiate carries over only serialized fields.
        /// </summary>
        private static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly))
                {
                    if (f.IsStatic || f.Name == "owner" || f.Name == "destroyed") continue;
                    if (t == typeof(Object) && f.Name == "instanceId") continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            if (map.TryGetValue(value, out object mapped)) return mapped;
            if (value is Object || value is Delegate) return value;
            Type type = value.GetType();
            // Listeners added by code are not part of a prefab: a copy starts with none.
            if (type.Namespace == "UnityEngine.Events") return Activator.CreateInstance(type);
            for (Type t = type.BaseType; t != null; t = t.BaseType)
                if (t.Namespace == "UnityEngine.Events") return Activator.CreateInstance(type);
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (object item in (IList)value) copy.Add(Remap(item, map));
                return copy;
            }
            if (type.IsSerializable && !type.IsValueType)
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        // ---- Destroy ----

        internal static void QueueDestroy(Object obj, float delay) => destroyQueue.Add((obj, Time.time + delay));

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            // A Transform takes its whole game object with it, where Unity refuses to destroy a
            // Transform component and logs an error.
            if (obj is GameObject go) DestroyTree(go);
            else if (obj is Transform t) DestroyTree(t.gameObject);
            else if (obj is Component c) DestroyComponent(c, true);
            else obj.destroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy && !go.isPrefab)
                foreach (Component c in go.components.ToArray())
                    if (c is Behaviour b && b.enabled && awoken.Contains(c)) Send(c, "OnDisable");
            foreach (Transform child in go.transform.Children()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray()) DestroyComponent(c, false);
            go.transform.SetParent(null, false);
            go.destroyed = true;
            live.Remove(go);
        }

        private static void DestroyComponent(Component c, bool alone)
        {
            if (c.destroyed) return;
            if (alone && c is Behaviour b && b.enabled && awoken.Contains(c) && c.gameObject.activeInHierarchy) Send(c, "OnDisable");
            if (awoken.Contains(c)) Send(c, "OnDestroy");
            if (c is MonoBehaviour mb)
            {
                StopAllCoroutines(mb);
                behaviours.Remove(mb);
            }
            awoken.Remove(c);
            started.Remove(c);
            c.destroyed = true;
            if (alone) c.gameObject.components.Remove(c);
        }

        // ---- scenes ----

        internal static Scene NewScene(string name)
        {
            var scene = new Scene(nextSceneHandle++, name);
            foreach (GameObject go in LiveObjects().Where(g => g.transform.parent == null && g.SceneHandle != DontDestroyScene).ToArray())
                DestroyNow(go);
            scenes.Clear();
            scenes.Add(scene);
            ActiveScene = scene;
            return scene;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            if (owner != null && !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.Done = true;
                return co;
            }
            coroutines.Add(co);
            co.Step();
            return co;
        }

        /// <summary>
        /// The owner is ignored, so any behaviour can stop the coroutine; in Unity, StopCoroutine
        /// stops only a coroutine started by the same behaviour.
        /// </summary>
        internal static void StopCoroutine(MonoBehaviour owner, Coroutine co)
        {
            if (co == null) return;
            co.Done = true;
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.Where(c => ReferenceEquals(c.Owner, owner))) co.Done = true;
        }

        // ---- the frame ----

        internal static void RunFrame()
        {
            SceneManager.LoadPendingScene();
            Time.Advance();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.isActiveAndEnabled && started.Add(mb)) Send(mb, "Start");
            // FixedUpdate runs exactly once per frame, where Unity runs it once for each fixed
            // timestep that has passed, which can be none or several.
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.isActiveAndEnabled && started.Contains(mb)) Send(mb, "FixedUpdate");
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.isActiveAndEnabled && started.Contains(mb)) Send(mb, "Update");
            StepCoroutines(false);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.isActiveAndEnabled && started.Contains(mb)) Send(mb, "LateUpdate");
            GUI.Hit = false;
            // OnGUI is sent once per frame, where Unity sends it once for each GUI event, at least
            // a layout pass and a repaint pass.
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.isActiveAndEnabled && started.Contains(mb)) Send(mb, "OnGUI");
            GUI.Pressed = null;
            StepCoroutines(true);
            foreach (var item in destroyQueue.Where(d => d.time <= Time.time).ToArray())
            {
                destroyQueue.Remove(item);
                DestroyNow(item.obj);
            }
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.Done || (co.Owner is object && co.Owner.destroyed)) co.Done = true;
                else if (co.Ready(endOfFrame)) co.Step();
            }
            coroutines.RemoveAll(c => c.Done);
        }
    }
}
