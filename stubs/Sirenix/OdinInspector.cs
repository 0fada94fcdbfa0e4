// Stand-in for Odin (Sirenix.OdinInspector): the serialized base classes, which add nothing here.
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public class SerializedMonoBehaviour : MonoBehaviour
    {
    }

    public class SerializedScriptableObject : ScriptableObject
    {
    }
}
