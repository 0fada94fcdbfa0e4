// Stand-in for the Unity engine's own loop, which has no public API: the host (example, tests)
// starts a fresh scene, takes prefabs out of it and runs frames. A frame awakes the behaviours of
// newly active objects, starts each one before its first Update, updates the active and enabled
// ones, then steps the coroutines. Awake, Start, Update and messages are called by reflection, and
// an exception in one is logged and the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();

        // The old scene's objects go as in a scene unload: each awoken behaviour gets OnDestroy.
        public static void NewScene()
        {
            foreach (MonoBehaviour behaviour in Behaviours(scene).FindAll(behaviour => behaviour.awoken))
            {
                Call(behaviour, "OnDestroy");
            }
            scene.Clear();
            coroutines.Clear();
            Object.ResetInstanceIDs();
        }

        public static void MakePrefab(GameObject prefab)
        {
            scene.Remove(prefab);
            for (int i = 0; i < prefab.transform.childCount; i++)
            {
                MakePrefab(prefab.transform.GetChild(i).gameObject);
            }
        }

        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;

            List<MonoBehaviour> pending;
            do
            {
                foreach (MonoBehaviour behaviour in Behaviours(scene))
                {
                    Awake(behaviour);
                }
                pending = Behaviours(scene).FindAll(behaviour => !behaviour.started && IsRunning(behaviour));
                foreach (MonoBehaviour behaviour in pending)
                {
                    if (!behaviour.started && IsRunning(behaviour))
                    {
                        behaviour.started = true;
                        Call(behaviour, "Start");
                    }
                }
            }
            while (pending.Count > 0);

            // Unlike Unity, no OnEnable, FixedUpdate or LateUpdate is ever called.
            foreach (MonoBehaviour behaviour in Behaviours(scene))
            {
                if (behaviour.started && IsRunning(behaviour))
                {
                    Call(behaviour, "Update");
                }
            }

            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!Step(coroutine))
                {
                    coroutines.Remove(coroutine);
                }
            }
        }

        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, null, copies);
            copy.transform.position = position;
            copy.transform.rotation = rotation;

            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, copies);
                }
            }

            List<GameObject> hierarchy = copies.Values.OfType<GameObject>().ToList();
            foreach (MonoBehaviour behaviour in Behaviours(hierarchy))
            {
                Awake(behaviour);
            }
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            // The copy keeps the original's name, where Unity's Instantiate adds "(Clone)" to the
            // root copy's name.
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.layer = original.layer;
            copy.SetActive(original.activeSelf);
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.rotation = original.transform.rotation;
            copies[original] = copy;
            copies[original.transform] = copy.transform;

            foreach (Component component in original.components)
            {
                if (!(component is Transform))
                {
                    copies[component] = copy.AddComponent(component.GetType());
                }
            }
            for (int i = 0; i < original.transform.childCount; i++)
            {
                Copy(original.transform.GetChild(i).gameObject, copy.transform, copies);
            }
            return copy;
        }

        // Copies the script's own fields; a reference into the copied hierarchy points at the copy.
        static void CopyFields(Object original, Object copy, Dictionary<Object, Object> copies)
        {
            // Unity's Instantiate copies only serialized fields and clones serialized lists and
            // arrays; here every field is copied, private unserialized ones included, and a list
            // or other non-Object reference is shared with the original.
            for (Type type = original.GetType(); type != typeof(Component); type = type.BaseType)
            {
                if (type == typeof(MonoBehaviour))
                {
                    continue;
                }
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(original);
                    Object copied;
                    if (value is Object reference && copies.TryGetValue(reference, out copied))
                    {
                        value = copied;
                    }
                    field.SetValue(copy, value);
                }
            }
        }

        static List<MonoBehaviour> Behaviours(List<GameObject> objects)
        {
            return objects.SelectMany(gameObject => gameObject.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Awake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
        }

        static bool IsRunning(MonoBehaviour behaviour)
        {
            return behaviour.awoken && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        internal static void Call(object target, string methodName)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    try
                    {
                        // Unlike Unity, a Start or message that returns an IEnumerator is not run
                        // as a coroutine; its return value is dropped.
                        method.Invoke(target, null);
                    }
                    catch (TargetInvocationException exception)
                    {
                        Debug.LogException(exception.InnerException);
                    }
                    return;
                }
            }
        }

        internal static Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine();
            coroutine.routines.Push(routine);
            if (Step(coroutine))
            {
                coroutines.Add(coroutine);
            }
            return coroutine;
        }

        // Runs the coroutine to its next `yield return null`; a yielded IEnumerator runs nested.
        static bool Step(Coroutine coroutine)
        {
            while (coroutine.routines.Count > 0)
            {
                IEnumerator routine = coroutine.routines.Peek();
                bool moved;
                try
                {
                    moved = routine.MoveNext();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                    return false;
                }
                if (!moved)
                {
                    coroutine.routines.Pop();
                }
                else if (routine.Current is IEnumerator nested)
                {
                    coroutine.routines.Push(nested);
                }
                else
                {
                    // Any other yielded value waits one frame, so unlike Unity, a yielded
                    // Coroutine or yield instruction such as WaitForSeconds is not waited for.
                    return true;
                }
            }
            return false;
        }
    }
}
