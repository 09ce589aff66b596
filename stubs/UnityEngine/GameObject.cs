// Stand-in for Unity's GameObject: a named holder of components, active or not, in the one scene graph.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { DontRequireReceiver }

    public class GameObject : Object
    {
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool activeSelf = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>Adds the component and calls its Awake.</summary>
        public T AddComponent<T>() where T : Component
        {
            T c = Activator.CreateInstance<T>();
            c.gameObject = this;
            components.Add(c);
            Engine.Call(c, "Awake");
            return c;
        }

        /// <summary>Calls the method of that name, private too, on each MonoBehaviour of the object.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.DontRequireReceiver)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName, value);
        }

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        internal GameObject Clone(Dictionary<Object, Object> map, Transform parent)
        {
            GameObject copy = new GameObject(name) { activeSelf = activeSelf };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.parent = parent;
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component c in components.Where(c => c != transform))
            {
                Component mine = c.CopyTo(copy);
                copy.components.Add(mine);
                map[c] = mine;
            }
            foreach (Transform child in transform.children) child.gameObject.Clone(map, copy.transform);
            return copy;
        }

        internal override void Kill()
        {
            base.Kill();
            foreach (Component c in components)
            {
                c.destroyed = true;
                Engine.Call(c, "OnDestroy");
            }
            foreach (Transform child in transform.children.ToList()) child.gameObject.Kill();
            transform.parent = null;
            Engine.objects.Remove(this);
            Engine.kept.Remove(this);
        }
    }
}
