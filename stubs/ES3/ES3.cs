// Stand-in for Easy Save 3: the save file (SaveFile.es3 in persistentDataPath, JSON), its writer,
// reader and type manager. A reference to a scene object or asset is stored as its instance id,
// which finds the same object when the same scene is built again in a new run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using ES3Internal;
using ES3Types;
using UnityEngine;

public static class ES3
{
    internal static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "SaveFile.es3"); }
    }

    public static bool FileExists()
    {
        return File.Exists(FilePath);
    }

    public static void Save<T>(string key, T value)
    {
        JsonObject file = FileExists() ? JsonNode.Parse(File.ReadAllText(FilePath)).AsObject() : new JsonObject();
        ES3Writer writer = new ES3Writer();
        ES3TypeMgr.GetOrCreateES3Type(value.GetType()).Write(value, writer);
        file[key] = writer.node;
        File.WriteAllText(FilePath, file.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
    }

    public static void LoadInto<T>(string key, T obj) where T : class
    {
        JsonNode file = JsonNode.Parse(File.ReadAllText(FilePath));
        ES3ComponentType type = (ES3ComponentType)ES3TypeMgr.GetOrCreateES3Type(obj.GetType());
        type.ReadInto<T>(new ES3Reader(file[key]), obj);
    }
}

public static class ES3Tools
{
    public static void DeleteFileFromAllLocations()
    {
        File.Delete(ES3.FilePath);
    }
}

public class ES3Writer
{
    internal JsonNode node;

    internal static JsonNode Reference(UnityEngine.Object value)
    {
        return value == null ? null : JsonValue.Create(value.GetInstanceID());
    }

    public void WriteProperty(string name, object value, ES3Type type)
    {
        ES3Writer writer = new ES3Writer();
        type.Write(value, writer);
        node[name] = writer.node;
    }

    public void WritePropertyByRef(string name, UnityEngine.Object value)
    {
        node[name] = Reference(value);
    }

    public void WritePrivateField(string name, object objectContainingField)
    {
        FieldInfo field = ES3Reader.Field(objectContainingField, name);
        WriteProperty(name, field.GetValue(objectContainingField), ES3TypeMgr.GetOrCreateES3Type(field.FieldType));
    }
}

public class ES3Reader
{
    internal readonly JsonNode node;
    JsonNode property;

    internal ES3Reader(JsonNode node)
    {
        this.node = node;
    }

    // Each name in turn; Read reads the value of the name given last.
    public IEnumerable<string> Properties
    {
        get
        {
            foreach (KeyValuePair<string, JsonNode> pair in node.AsObject().ToList())
            {
                property = pair.Value;
                yield return pair.Key;
            }
        }
    }

    public T Read<T>()
    {
        if (typeof(UnityEngine.Object).IsAssignableFrom(typeof(T)))
        {
            return new ES3Reader(property).ReadReference() is T found ? found : default;
        }
        return Read<T>(ES3TypeMgr.GetOrCreateES3Type(typeof(T)));
    }

    public T Read<T>(ES3Type type)
    {
        return type.Read<T>(new ES3Reader(property)) is T found ? found : default;
    }

    /// <summary>
    /// This method does nothing in this stub, since Properties already moves to the next value. In
    /// Easy Save, Skip reads past the current property's value.
    /// </summary>
    public void Skip()
    {
    }

    public object SetPrivateField(string name, object value, object objectContainingField)
    {
        Field(objectContainingField, name).SetValue(objectContainingField, value);
        return objectContainingField;
    }

    internal UnityEngine.Object ReadReference()
    {
        return node == null ? null : UnityEngine.Object.FindObjectFromInstanceID(node.GetValue<int>());
    }

    internal static FieldInfo Field(object obj, string name)
    {
        return obj.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }
}

namespace ES3Internal
{
    public static class ES3TypeMgr
    {
        static Dictionary<Type, ES3Type> types;

        /// <summary>
        /// A type with no registered ES3Type throws NotSupportedException here, or gives null when
        /// throwException is false. Every enum shares the one ES3Type registered for Enum. Easy
        /// Save instead creates an ES3Type for an unregistered type, including a separate one for
        /// each enum.
        /// </summary>
        public static ES3Type GetOrCreateES3Type(Type type, bool throwException = true)
        {
            if (types == null)
            {
                Init();
            }
            ES3Type es3Type;
            if (types.TryGetValue(type.IsEnum ? typeof(Enum) : type, out es3Type) || !throwException)
            {
                return es3Type;
            }
            throw new NotSupportedException("Easy Save has no ES3Type for " + type);
        }

        // Creates every ES3Type found in the loaded assemblies, element types before array types.
        static void Init()
        {
            types = new Dictionary<Type, ES3Type>();
            IEnumerable<Type> found = AppDomain.CurrentDomain.GetAssemblies()
                .Where(assembly => assembly == typeof(ES3Type).Assembly || assembly.GetReferencedAssemblies().Any(name => name.Name == typeof(ES3Type).Assembly.GetName().Name))
                .SelectMany(assembly => assembly.GetTypes())
                .Where(type => type.IsSubclassOf(typeof(ES3Type)) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                .OrderBy(type => type.IsSubclassOf(typeof(ES3ArrayType)));
            foreach (Type type in found)
            {
                ES3Type es3Type = (ES3Type)Activator.CreateInstance(type);
                ES3Type known;
                if (!types.TryGetValue(es3Type.type, out known) || known.priority < es3Type.priority)
                {
                    types[es3Type.type] = es3Type;
                }
            }
        }
    }
}
