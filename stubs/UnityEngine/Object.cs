// Stand-in for Unity (UnityEngine): Object, the base of every scene object and asset, and
// ScriptableObject. Instance ids count up from the start of a scene, so the same scene built again
// gives its objects the same ids.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextInstanceID;
        static readonly Dictionary<int, Object> objects = new Dictionary<int, Object>();

        readonly int instanceID;

        public string name { get; set; }

        public Object()
        {
            instanceID = ++nextInstanceID;
            objects[instanceID] = this;
        }

        public int GetInstanceID()
        {
            return instanceID;
        }

        internal static Object FindObjectFromInstanceID(int instanceID)
        {
            Object found;
            objects.TryGetValue(instanceID, out found);
            return found;
        }

        internal static void ResetInstanceIDs()
        {
            nextInstanceID = 0;
            objects.Clear();
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)(Object)Engine.Instantiate((GameObject)(Object)original, position, rotation);
        }
    }

    public class ScriptableObject : Object
    {
    }
}
