// Stand-in for UnityEngine.GameObject: name, active state, components, hierarchy through its Transform, Find by path.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;
        private bool active = true;
        private int sceneHandle;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components) : this(name, Runtime.PrefabDepth > 0)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            isPrefab = prefab;
            sceneHandle = Runtime.ActiveScene.handle;
            // Each object gets a RectTransform, even outside any UI; a new GameObject in Unity
            // gets a plain Transform.
            var t = new RectTransform();
            t.gameObject = this;
            components.Add(t);
            transform = t;
            if (!prefab) Runtime.Register(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal int SceneHandle
        {
            get => transform.parent == null ? sceneHandle : transform.root.gameObject.sceneHandle;
            set => sceneHandle = value;
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (was != now && !isPrefab) Runtime.OnActiveChanged(this, now);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return transform;
            var c = (Component)Runtime.Create(type);
            c.gameObject = this;
            components.Add(c);
            Runtime.Wire(c);
            if (!isPrefab) Runtime.OnComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();

        public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            Collect(this, type, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect(GameObject go, Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents(type));
            foreach (Transform child in go.transform.Children())
                Collect(child.gameObject, type, includeInactive, list);
        }

        public Component GetComponentInParent(Type type)
        {
            // Searches inactive objects too; Unity's GetComponentInParent(Type) only returns
            // components on active GameObjects.
            for (Transform t = transform; t != null; t = t.parent)
            {
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            // Components are called even when the object is inactive; Unity sends no messages to
            // inactive objects.
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                MethodInfo m = Runtime.FindMethod(c.GetType(), methodName);
                if (m == null) continue;
                received = true;
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// A leading '/' looks among the roots only; otherwise the path's first name is searched in
        /// every active object. Inactive objects are not found, as in Unity.
        /// </summary>
        public static GameObject Find(string path)
        {
            bool rooted = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            IEnumerable<GameObject> starts = Runtime.LiveObjects().Where(g => g.name == parts[0] && g.activeInHierarchy);
            if (rooted) starts = starts.Where(g => g.transform.parent == null);
            foreach (GameObject start in starts)
            {
                Transform t = start.transform;
                for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }
}
