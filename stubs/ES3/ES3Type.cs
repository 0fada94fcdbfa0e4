// Stand-in for Easy Save 3 (ES3Types): the types that write a value into the save file and read it
// back, and the attribute that lists a user type's properties.
using System;
using System.Text.Json.Nodes;
using UnityEngine;

namespace ES3Types
{
    public class ES3PropertiesAttribute : Attribute
    {
        /// <summary>
        /// The member names are dropped in this stub. In Easy Save, the attribute records which
        /// members a generated ES3Type saves.
        /// </summary>
        public ES3PropertiesAttribute(params string[] members)
        {
        }
    }

    public abstract class ES3Type
    {
        public Type type;
        public int priority;

        protected ES3Type(Type type)
        {
            this.type = type;
        }

        public abstract void Write(object obj, ES3Writer writer);

        public abstract object Read<T>(ES3Reader reader);
    }

    // A component is written by value as an object of its properties; read as a property, it is a
    // reference to a scene object.
    public abstract class ES3ComponentType : ES3Type
    {
        protected ES3ComponentType(Type type) : base(type)
        {
        }

        protected abstract void WriteComponent(object obj, ES3Writer writer);

        protected abstract void ReadComponent<T>(ES3Reader reader, object obj);

        public override void Write(object obj, ES3Writer writer)
        {
            writer.node = new JsonObject();
            WriteComponent(obj, writer);
        }

        public override object Read<T>(ES3Reader reader)
        {
            return reader.ReadReference();
        }

        internal void ReadInto<T>(ES3Reader reader, object obj)
        {
            ReadComponent<T>(reader, obj);
        }
    }

    public class ES3ArrayType : ES3Type
    {
        readonly ES3Type elementType;

        public ES3ArrayType(Type type, ES3Type elementType) : base(type)
        {
            this.elementType = elementType;
        }

        public override void Write(object obj, ES3Writer writer)
        {
            JsonArray array = new JsonArray();
            foreach (object element in (Array)obj)
            {
                ES3Writer elementWriter = new ES3Writer();
                elementType.Write(element, elementWriter);
                array.Add(elementWriter.node);
            }
            writer.node = array;
        }

        public override object Read<T>(ES3Reader reader)
        {
            JsonArray array = reader.node.AsArray();
            Array elements = Array.CreateInstance(type.GetElementType(), array.Count);
            for (int i = 0; i < array.Count; i++)
            {
                elements.SetValue(elementType.Read<T>(new ES3Reader(array[i])), i);
            }
            return elements;
        }
    }

    // A plain value, written as itself.
    public abstract class ES3PrimitiveType<TValue> : ES3Type
    {
        protected ES3PrimitiveType() : base(typeof(TValue))
        {
        }

        public override void Write(object obj, ES3Writer writer)
        {
            writer.node = JsonValue.Create((TValue)obj);
        }

        public override object Read<T>(ES3Reader reader)
        {
            return reader.node.GetValue<TValue>();
        }
    }

    public class ES3Type_bool : ES3PrimitiveType<bool>
    {
        public static ES3Type Instance = null;

        public ES3Type_bool()
        {
            Instance = this;
        }
    }

    public class ES3Type_int : ES3PrimitiveType<int>
    {
        public static ES3Type Instance = null;

        public ES3Type_int()
        {
            Instance = this;
        }
    }

    public class ES3Type_float : ES3PrimitiveType<float>
    {
        public static ES3Type Instance = null;

        public ES3Type_float()
        {
            Instance = this;
        }
    }

    // Every enum, written by its member's name.
    public class ES3Type_enum : ES3Type
    {
        public static ES3Type Instance = null;

        public ES3Type_enum() : base(typeof(Enum))
        {
            Instance = this;
        }

        public override void Write(object obj, ES3Writer writer)
        {
            writer.node = JsonValue.Create(obj.ToString());
        }

        public override object Read<T>(ES3Reader reader)
        {
            return Enum.Parse(typeof(T), reader.node.GetValue<string>());
        }
    }

    public class ES3Type_GameObject : ES3Type
    {
        public static ES3Type Instance = null;

        public ES3Type_GameObject() : base(typeof(GameObject))
        {
            Instance = this;
        }

        public override void Write(object obj, ES3Writer writer)
        {
            writer.node = ES3Writer.Reference((GameObject)obj);
        }

        public override object Read<T>(ES3Reader reader)
        {
            return reader.ReadReference();
        }
    }
}
