// Stand-in for Unity's components: Component, Behaviour, MonoBehaviour (Invoke), Transform, Camera,
// BoxCollider, AudioClip and AudioSource. Nothing is drawn and no sound device is used.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }

        internal override void Kill()
        {
            base.Kill();
            gameObject.components.Remove(this);
            Engine.Call(this, "OnDestroy");
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Calls the method of that name after the given seconds.</summary>
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.clock + time));
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>
        /// Matches a direct child's name only; Unity's Transform.Find also takes a path such as
        /// "a/b".
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.gameObject.name == childName);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 1f;
    }

    public class BoxCollider : Behaviour { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>Prints the clip's name: there is no sound device.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => Debug.Log("sound: " + clip.name);
    }
}
