// Stand-in for the engine's object model (UnityEngine): Object with the engine's null rule,
// GameObject, Component, Behaviour, MonoBehaviour and Transform, and Instantiate. It is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            // Only GameObjects are queued here, so Destroy on a component or any other Object does
            // nothing in this stub, unlike Unity, which removes a destroyed component from its
            // GameObject.
            if (obj is GameObject gameObject && obj != null)
            {
                Host.destroyQueue.Add(gameObject);
            }
        }

        // Clones the object, its children and components; references inside the original point at the clone's own.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(original, map);
            clone.name = original.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component source && !(source is Transform))
                {
                    foreach (var field in Host.SerializedFields(source.GetType()))
                    {
                        field.SetValue(pair.Value, Remap(field.GetValue(source), map));
                    }
                }
            }
            // The rotation argument is never applied in this stub, unlike Unity, which gives the
            // clone that rotation. Only the world position is set.
            clone.transform.position = position;
            return clone;
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.SetActive(source.activeSelf);
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components.Skip(1))
            {
                var made = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(made);
                map[component] = made;
            }
            foreach (var child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parent = copy.transform;
                childCopy.transform.localPosition = child.localPosition;
            }
            return copy;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (map.TryGetValue(value, out object mapped))
            {
                return mapped;
            }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Host.scene.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        // Serialized array and List fields are never null, as the engine fills them.
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            foreach (var field in Host.SerializedFields(typeof(T)))
            {
                if (field.GetValue(component) == null && field.FieldType.IsArray)
                {
                    field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                }
                else if (field.GetValue(component) == null && field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
                }
            }
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        void Collect<T>(List<T> found)
        {
            if (activeInHierarchy)
            {
                found.AddRange(components.OfType<T>());
                foreach (var child in transform.children.ToList())
                {
                    child.gameObject.Collect(found);
                }
            }
        }

        public static GameObject Find(string name)
        {
            // This stub matches the plain name only, unlike Unity, which reads a name containing
            // '/' as a path through the hierarchy.
            return Host.Active().FirstOrDefault(g => g.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null here, and an empty array in the method below,
            // unlike Unity, which throws for an undefined tag.
            return Host.Active().FirstOrDefault(g => g.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.Active().Where(g => g.tag == tag).ToArray();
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

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            // Only the flag changes in this stub, unlike Unity, where enabling or disabling a
            // behaviour on an active object also calls OnEnable or OnDisable.
            set { m_Enabled = value; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Host.Routine> routines = new List<Host.Routine>();
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            var entry = new Host.Routine { routine = routine };
            routines.Add(entry);
            Host.Step(entry);
        }

        public void StopAllCoroutines()
        {
            routines.ForEach(r => r.done = true);
            routines.Clear();
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        // World position: the parent's plus the local offset (no rotation; scale is not applied).
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        // Setting the parent keeps the world position.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Transform Find(string name)
        {
            // This stub matches direct children by name only, unlike Unity's Transform.Find, which
            // also follows '/' paths to deeper descendants.
            return children.FirstOrDefault(c => c.name == name);
        }
    }
}
