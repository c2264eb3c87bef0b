// Stand-in for the Unity engine (4.x API), not Unity's code: the object model of GameObjects,
// their components and transforms, written from what the game's scripts call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// Clones the whole GameObject, children and components with their fields, and returns the
        /// same kind of thing that was passed.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            // An Object that is neither a GameObject nor a Component fails this cast, while
            // Unity's Instantiate clones any Object.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject clone = source.Clone(null);
            clone.name = source.name + "(Clone)";
            Host.Awake(clone);

            if (original is GameObject)
            {
                return clone;
            }
            return clone.components[source.components.IndexOf((Component)original)];
        }

        /// <summary>
        /// Takes effect at the end of the frame, as in Unity.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // No OnDestroy is sent in this stub, unlike Unity.
            Host.Destroy(obj);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public int layer;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name) : this(name, true)
        {
        }

        private GameObject(string name, bool withTransform)
        {
            this.name = name;
            Host.objects.Add(this);
            if (withTransform)
            {
                AddComponent<Transform>();
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        internal bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is sent here, unlike Unity.
            activeSelf = value;
            // Objects that become active for the first time wake up now.
            Host.Awake(this);
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.owner = this;
            components.Add(component);
            Host.Awake(this);
            return component;
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name, false);
            copy.layer = layer;
            copy.activeSelf = activeSelf;
            foreach (Component component in components)
            {
                copy.components.Add(component.CopyTo(copy));
            }

            Transform copyTransform = copy.transform;
            copyTransform.children = new List<Transform>();
            copyTransform.parentTransform = parent;
            if (parent == null)
            {
                // A root clone starts where the original stands in the world.
                copyTransform.localPosition = transform.position;
            }
            else
            {
                parent.children.Add(copyTransform);
            }

            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone(copyTransform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public AudioSource audio
        {
            get { return GetComponent<AudioSource>(); }
        }

        public Light light
        {
            get { return GetComponent<Light>(); }
        }

        public Rigidbody2D rigidbody2D
        {
            get { return GetComponent<Rigidbody2D>(); }
        }

        public GUIText guiText
        {
            get { return GetComponent<GUIText>(); }
        }

        public T GetComponent<T>() where T : Component
        {
            return owner.GetComponent<T>();
        }

        internal Component CopyTo(GameObject copyOwner)
        {
            // A shallow copy: arrays and references are shared with the original, where Unity
            // copies serialized arrays and repoints references inside the cloned hierarchy to the
            // matching clones.
            Component copy = (Component)MemberwiseClone();
            copy.owner = copyOwner;
            if (copy is MonoBehaviour script)
            {
                script.awoken = false;
                script.started = false;
            }
            return copy;
        }
    }

    public sealed class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// Setting it keeps the world position.
        /// </summary>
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

        /// <summary>
        /// World position; rotation and scale don't move children here.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform FindChild(string childName)
        {
            return children.Find(child => child.name == childName);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Calls the named method after delay seconds of game time.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Host.Invoke(this, methodName, time);
        }
    }
}
