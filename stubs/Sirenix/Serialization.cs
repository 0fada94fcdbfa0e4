// Stand-in for Odin (Sirenix.Serialization): a binary round trip of an object's [OdinSerialize]
// and public fields, written and read back by name.
using System;
using System.IO;
using System.Reflection;

namespace Sirenix.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public class OdinSerializeAttribute : Attribute
    {
    }

    public enum DataFormat
    {
        Binary
    }

    public static class SerializationUtility
    {
        /// <summary>
        /// The format argument is ignored, and only int, float, bool and string field values are
        /// written, each as its name, a type byte and the value; any other value, null included,
        /// throws NotSupportedException, where Odin would serialize it.
        /// </summary>
        public static byte[] SerializeValue<T>(T value, DataFormat format)
        {
            MemoryStream stream = new MemoryStream();
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!field.IsPublic && field.GetCustomAttribute<OdinSerializeAttribute>() == null)
                    {
                        continue;
                    }
                    writer.Write(field.Name);
                    switch (field.GetValue(value))
                    {
                        case int number:
                            writer.Write((byte)TypeCode.Int32);
                            writer.Write(number);
                            break;
                        case float number:
                            writer.Write((byte)TypeCode.Single);
                            writer.Write(number);
                            break;
                        case bool flag:
                            writer.Write((byte)TypeCode.Boolean);
                            writer.Write(flag);
                            break;
                        case string text:
                            writer.Write((byte)TypeCode.String);
                            writer.Write(text);
                            break;
                        default:
                            throw new NotSupportedException("Field " + field.Name + " of " + field.FieldType + " is not serialized");
                    }
                }
            }
            return stream.ToArray();
        }

        public static T DeserializeValue<T>(byte[] bytes, DataFormat format)
        {
            T value = (T)Activator.CreateInstance(typeof(T), true);
            using (BinaryReader reader = new BinaryReader(new MemoryStream(bytes)))
            {
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    FieldInfo field = typeof(T).GetField(reader.ReadString(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    object read;
                    switch ((TypeCode)reader.ReadByte())
                    {
                        case TypeCode.Int32:
                            read = reader.ReadInt32();
                            break;
                        case TypeCode.Single:
                            read = reader.ReadSingle();
                            break;
                        case TypeCode.Boolean:
                            read = reader.ReadBoolean();
                            break;
                        default:
                            read = reader.ReadString();
                            break;
                    }
                    // A name that matches no field is read and its value dropped.
                    field?.SetValue(value, read);
                }
            }
            return value;
        }
    }
}
