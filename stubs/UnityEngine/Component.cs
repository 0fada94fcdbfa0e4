// Stand-in for Unity (UnityEngine): Component, Behaviour, MonoBehaviour and Coroutine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Unlike Unity, deactivating this behaviour's object does not stop the coroutine.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(routine);
        }
    }

    public sealed class Coroutine
    {
        internal readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
    }
}
