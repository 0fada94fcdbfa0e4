// Stand-in for Unity (UnityEngine): the inspector and build attributes, which carry nothing here.
using System;

namespace UnityEngine
{
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}

namespace UnityEngine.Scripting
{
    public class PreserveAttribute : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// This class is empty here, while Unity's SceneManager has the members that load and query
    /// scenes.
    /// </summary>
    public static class SceneManager
    {
    }
}

namespace UnityEngine.Rendering
{
    public static class GraphicsSettings
    {
    }
}

namespace UnityEngine.InputSystem
{
    public class InputActionReference : ScriptableObject
    {
    }
}
