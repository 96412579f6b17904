// Stand-in for the engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject, Transform, RectTransform): activation, Awake, Instantiate with
// its cloning of serialized fields, and Destroy at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.destroyed;
            bool yNull = ReferenceEquals(y, null) || y.destroyed;
            if (xNull || yNull)
                return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Clone(original, parent, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // The rotation argument is ignored here; Unity applies it to the clone.
            return Clone(original, null, position);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Clone(original, parent, position);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0);
        }

        public static void Destroy(Object obj, float t)
        {
            PlayerLoop.destroyQueue.Add((obj, Time.time + t));
        }

        internal void DestroyNow()
        {
            if (destroyed)
                return;
            if (this is GameObject gameObject)
            {
                gameObject.transform.SetParent(null);
                PlayerLoop.roots.Remove(gameObject.transform);
                foreach (GameObject each in gameObject.Tree())
                {
                    each.destroyed = true;
                    foreach (Component component in each.components.ToList())
                        component.DestroyNow();
                }
            }
            else
            {
                destroyed = true;
                if (this is MonoBehaviour behaviour)
                {
                    behaviour.StopAllCoroutines();
                    PlayerLoop.behaviours.Remove(behaviour);
                }
                if (this is Component component && !(this is Transform))
                    component.gameObject.components.Remove(component);
            }
        }

        static T Clone<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            // Only a GameObject or a component has a tree to copy, so a ScriptableObject gives a
            // null source and a NullReferenceException here; Unity clones the asset itself.
            GameObject source = original is Component component ? component.gameObject : original as GameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map)
                if (pair.Key is Component from)
                    CopyFields(from, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            if (position.HasValue)
                copy.transform.position = position.Value;
            copy.AwakeTree();
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType());
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != typeof(Component) && type != typeof(ScriptableObject); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsDefined(typeof(NonSerializedAttribute)) && !field.IsInitOnly)
                        yield return field;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in SerializedFields(from.GetType()))
                field.SetValue(to, CopyValue(field.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object obj:
                    return map.TryGetValue(obj, out Object clone) ? clone : obj;
                case UnityEventBase unityEvent:
                    return unityEvent.Clone(map);
                case Array array:
                    var arrayCopy = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++)
                        arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
                    return arrayCopy;
                case IList list when value.GetType().IsGenericType:
                    var listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                        listCopy.Add(CopyValue(item, map));
                    return listCopy;
                // Any other value, such as an instance of a [Serializable] class or a dictionary,
                // is shared by reference with the clone; Unity copies a serializable class field
                // by value and leaves fields of types it cannot serialize at their defaults.
                default:
                    return value;
            }
        }

        /// <summary>What the engine's serializer leaves in list, array and event fields: empty ones.</summary>
        internal static void FillSerializedCollections(object target)
        {
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                if (field.GetValue(target) != null)
                    continue;
                Type type = field.FieldType;
                if (type.IsArray)
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                else if ((type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) || typeof(UnityEventBase).IsAssignableFrom(type))
                    field.SetValue(target, Activator.CreateInstance(type));
            }
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            // Neither Awake nor OnEnable is sent to the new asset, unlike Unity's CreateInstance.
            var asset = new T();
            FillSerializedCollections(asset);
            return asset;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Of the types given, only RectTransform is used and the others are ignored, while
            // Unity adds a component of each type.
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            PlayerLoop.roots.Add(transform);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            if (value)
                AwakeTree();
            else
                foreach (GameObject each in Tree())
                    foreach (Component component in each.components)
                        (component as MonoBehaviour)?.StopAllCoroutines();
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform)
                foreach (GameObject each in child.gameObject.Tree())
                    yield return each;
        }

        /// <summary>Awake for every component that is now active in the hierarchy and never woke.</summary>
        internal void AwakeTree()
        {
            if (!activeInHierarchy)
                return;
            foreach (Component component in components.ToList())
                if (component is MonoBehaviour behaviour && !behaviour.awoken && activeInHierarchy)
                    PlayerLoop.Awake(behaviour);
            foreach (Transform child in transform)
                child.gameObject.AwakeTree();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            FillSerializedCollections(component);
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
                PlayerLoop.Awake(behaviour);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            // Inactive children are searched too; Unity's GetComponentInChildren without
            // includeInactive returns only components on active objects.
            return Tree().Select(each => each.GetComponent<T>()).FirstOrDefault(found => found != null);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform each = transform; each != null; each = each.parent)
            {
                T found = each.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isActiveAndEnabled
        {
            get { return !destroyed && m_Enabled && gameObject.activeInHierarchy; }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // Only positions are added, so the parent's rotation and scale never affect a child's
            // world position as they do in Unity.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            (this.parent == null ? PlayerLoop.roots : this.parent.children).Remove(this);
            this.parent = parent;
            (parent == null ? PlayerLoop.roots : parent.children).Add(this);
            if (worldPositionStays)
                position = world;
        }

        public void SetAsFirstSibling()
        {
            parent?.children.Remove(this);
            parent?.children.Insert(0, this);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect
        {
            // The size is built from sizeDelta alone; in Unity the rect also depends on the
            // anchors and equals sizeDelta only when they meet at one point.
            get { return new Rect { width = sizeDelta.x, height = sizeDelta.y }; }
        }
    }
}
