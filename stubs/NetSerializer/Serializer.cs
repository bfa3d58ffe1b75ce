// Stand-in for the NetSerializer package (not served here), written from the engine's calls only:
// new Serializer(rootTypes), Serialize(stream, value), Deserialize(stream).
// It walks the fields (never properties or methods) of [Serializable] types reachable from the root types,
// private fields included, and writes them with a BinaryWriter. Each value is self-delimiting, so several
// values can be written one after another on one stream and read back in the same order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace NetSerializer
{
    public class Serializer
    {
        private const byte NullTag = 0;
        private const byte ValueTag = 1;

        private readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
        private readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

        public Serializer(IEnumerable<Type> rootTypes)
        {
            foreach (var type in rootTypes)
            {
                AddType(type);
            }
        }

        public void Serialize(Stream stream, object value)
        {
            // Values go out through BinaryWriter at fixed width, with a type name string wherever
            // the runtime type differs from the declared one; the real NetSerializer writes
            // varints and numeric type ids instead, so neither can read a stream written by the
            // other.
            using var writer = new BinaryWriter(stream, Encoding.UTF8, leaveOpen: true);
            Write(writer, value, typeof(object));
        }

        public object Deserialize(Stream stream)
        {
            using var reader = new BinaryReader(stream, Encoding.UTF8, leaveOpen: true);
            return Read(reader, typeof(object));
        }

        private void AddType(Type type)
        {
            if (type == typeof(object) || type.IsInterface || type.IsAbstract || !_types.TryAdd(Name(type), type))
            {
                return;
            }

            if (type.IsArray)
            {
                AddType(type.GetElementType());
            }
            else if (type.IsGenericType && (IsList(type) || IsDictionary(type) || Nullable.GetUnderlyingType(type) != null))
            {
                foreach (var argument in type.GetGenericArguments())
                {
                    AddType(argument);
                }
            }
            else if (!IsSimple(type))
            {
                if (!type.IsSerializable)
                {
                    throw new NotSupportedException($"Type {Name(type)} is not [Serializable]");
                }

                foreach (var field in GetFields(type))
                {
                    AddType(field.FieldType);
                }
            }
        }

        private FieldInfo[] GetFields(Type type)
        {
            if (!_fields.TryGetValue(type, out var fields))
            {
                var list = new List<FieldInfo>();
                for (var current = type; current != null && current != typeof(object); current = current.BaseType)
                {
                    list.AddRange(current
                        .GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => !x.IsNotSerialized)
                        .OrderBy(x => x.Name, StringComparer.Ordinal));
                }

                fields = list.ToArray();
                _fields[type] = fields;
            }

            return fields;
        }

        // A name without assembly versions, so that a file outlives the build that wrote it.
        private static string Name(Type type) => type.ToString();

        private static bool IsList(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);

        private static bool IsDictionary(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>);

        private static bool IsSimple(Type type)
            => type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
               || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid);

        private void Write(BinaryWriter writer, object value, Type declaredType)
        {
            if (!declaredType.IsValueType || Nullable.GetUnderlyingType(declaredType) != null)
            {
                if (value == null)
                {
                    writer.Write(NullTag);
                    return;
                }

                writer.Write(ValueTag);
                var type = value.GetType();
                if (type != declaredType && type != Nullable.GetUnderlyingType(declaredType))
                {
                    if (!_types.ContainsKey(Name(type)))
                    {
                        throw new NotSupportedException($"Type {Name(type)} is not reachable from the root types");
                    }

                    writer.Write(Name(type));
                }
                else
                {
                    writer.Write(string.Empty);
                }

                declaredType = type;
            }

            WriteValue(writer, value, declaredType);
        }

        private void WriteValue(BinaryWriter writer, object value, Type type)
        {
            if (type.IsEnum)
            {
                writer.Write(Convert.ToInt64(value));
            }
            else if (type == typeof(string)) writer.Write((string)value);
            else if (type == typeof(bool)) writer.Write((bool)value);
            else if (type == typeof(byte)) writer.Write((byte)value);
            else if (type == typeof(sbyte)) writer.Write((sbyte)value);
            else if (type == typeof(char)) writer.Write((char)value);
            else if (type == typeof(short)) writer.Write((short)value);
            else if (type == typeof(ushort)) writer.Write((ushort)value);
            else if (type == typeof(int)) writer.Write((int)value);
            else if (type == typeof(uint)) writer.Write((uint)value);
            else if (type == typeof(long)) writer.Write((long)value);
            else if (type == typeof(ulong)) writer.Write((ulong)value);
            else if (type == typeof(float)) writer.Write((float)value);
            else if (type == typeof(double)) writer.Write((double)value);
            else if (type == typeof(decimal)) writer.Write((decimal)value);
            else if (type == typeof(DateTime)) writer.Write(((DateTime)value).ToBinary());
            else if (type == typeof(TimeSpan)) writer.Write(((TimeSpan)value).Ticks);
            else if (type == typeof(Guid)) writer.Write(((Guid)value).ToByteArray());
            else if (type.IsArray)
            {
                var array = (Array)value;
                writer.Write(array.Length);
                foreach (var item in array)
                {
                    Write(writer, item, type.GetElementType());
                }
            }
            else if (IsList(type))
            {
                var list = (IList)value;
                writer.Write(list.Count);
                foreach (var item in list)
                {
                    Write(writer, item, type.GetGenericArguments()[0]);
                }
            }
            else if (IsDictionary(type))
            {
                var dictionary = (IDictionary)value;
                var arguments = type.GetGenericArguments();
                writer.Write(dictionary.Count);
                foreach (DictionaryEntry entry in dictionary)
                {
                    Write(writer, entry.Key, arguments[0]);
                    Write(writer, entry.Value, arguments[1]);
                }
            }
            else
            {
                foreach (var field in GetFields(type))
                {
                    Write(writer, field.GetValue(value), field.FieldType);
                }
            }
        }

        private object Read(BinaryReader reader, Type declaredType)
        {
            if (!declaredType.IsValueType || Nullable.GetUnderlyingType(declaredType) != null)
            {
                if (reader.ReadByte() == NullTag)
                {
                    return null;
                }

                var typeName = reader.ReadString();
                if (typeName.Length > 0)
                {
                    if (!_types.TryGetValue(typeName, out declaredType))
                    {
                        throw new NotSupportedException($"Type {typeName} is not reachable from the root types");
                    }
                }
                else
                {
                    declaredType = Nullable.GetUnderlyingType(declaredType) ?? declaredType;
                }
            }

            return ReadValue(reader, declaredType);
        }

        private object ReadValue(BinaryReader reader, Type type)
        {
            if (type.IsEnum) return Enum.ToObject(type, reader.ReadInt64());
            if (type == typeof(string)) return reader.ReadString();
            if (type == typeof(bool)) return reader.ReadBoolean();
            if (type == typeof(byte)) return reader.ReadByte();
            if (type == typeof(sbyte)) return reader.ReadSByte();
            if (type == typeof(char)) return reader.ReadChar();
            if (type == typeof(short)) return reader.ReadInt16();
            if (type == typeof(ushort)) return reader.ReadUInt16();
            if (type == typeof(int)) return reader.ReadInt32();
            if (type == typeof(uint)) return reader.ReadUInt32();
            if (type == typeof(long)) return reader.ReadInt64();
            if (type == typeof(ulong)) return reader.ReadUInt64();
            if (type == typeof(float)) return reader.ReadSingle();
            if (type == typeof(double)) return reader.ReadDouble();
            if (type == typeof(decimal)) return reader.ReadDecimal();
            if (type == typeof(DateTime)) return DateTime.FromBinary(reader.ReadInt64());
            if (type == typeof(TimeSpan)) return new TimeSpan(reader.ReadInt64());
            if (type == typeof(Guid)) return new Guid(reader.ReadBytes(16));

            if (type.IsArray)
            {
                var array = Array.CreateInstance(type.GetElementType(), reader.ReadInt32());
                for (var i = 0; i < array.Length; i++)
                {
                    array.SetValue(Read(reader, type.GetElementType()), i);
                }

                return array;
            }

            if (IsList(type))
            {
                var count = reader.ReadInt32();
                var list = (IList)Activator.CreateInstance(type, count);
                for (var i = 0; i < count; i++)
                {
                    list.Add(Read(reader, type.GetGenericArguments()[0]));
                }

                return list;
            }

            if (IsDictionary(type))
            {
                var count = reader.ReadInt32();
                var arguments = type.GetGenericArguments();
                var dictionary = (IDictionary)Activator.CreateInstance(type, count);
                for (var i = 0; i < count; i++)
                {
                    var key = Read(reader, arguments[0]);
                    dictionary.Add(key, Read(reader, arguments[1]));
                }

                return dictionary;
            }

            var value = RuntimeHelpers.GetUninitializedObject(type);
            foreach (var field in GetFields(type))
            {
                field.SetValue(value, Read(reader, field.FieldType));
            }

            return value;
        }
    }
}
