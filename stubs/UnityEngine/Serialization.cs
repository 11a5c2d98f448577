// Stand-in for the Unity engine (UnityEngine): which fields Unity serializes, and their copy for
// Instantiate (object references inside the copied tree are pointed at the copies).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
    internal static class Serialization
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, FieldInfo[]> _serialized = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, FieldInfo[]> _native = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Assembly, HashSet<FieldInfo>> _written = new Dictionary<Assembly, HashSet<FieldInfo>>();
        private static Dictionary<short, OpCode> _opCodes;

        /// <summary>
        /// A field that some method of the assembly assigns: runtime state, which a loaded scene
        /// leaves empty, unlike the references wired in the editor.
        /// </summary>
        internal static bool IsWrittenByCode(FieldInfo field, Type component)
        {
            return WrittenFields(component.Assembly).Contains(field) || WrittenFields(field.DeclaringType.Assembly).Contains(field);
        }

        private static HashSet<FieldInfo> WrittenFields(Assembly assembly)
        {
            HashSet<FieldInfo> written;
            if (_written.TryGetValue(assembly, out written))
            {
                return written;
            }
            written = new HashSet<FieldInfo>();
            _written[assembly] = written;
            if (_opCodes == null)
            {
                _opCodes = typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static)
                    .Select(f => (OpCode)f.GetValue(null)).ToDictionary(o => o.Value);
            }
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            foreach (Type type in types)
            {
                foreach (MethodBase method in type.GetMethods(Declared | BindingFlags.Static).Cast<MethodBase>().Concat(type.GetConstructors(Declared | BindingFlags.Static)))
                {
                    byte[] il = method.GetMethodBody()?.GetILAsByteArray();
                    if (il != null)
                    {
                        ScanStores(method, il, written);
                    }
                }
            }
            return written;
        }

        private static void ScanStores(MethodBase method, byte[] il, HashSet<FieldInfo> written)
        {
            int i = 0;
            while (i < il.Length)
            {
                short value = il[i] == 0xFE && i + 1 < il.Length ? (short)(0xFE00 | il[i + 1]) : il[i];
                i += value > 0xFF || value < 0 ? 2 : 1;
                OpCode code;
                if (!_opCodes.TryGetValue(value, out code))
                {
                    return;
                }
                if (code == OpCodes.Stfld || code == OpCodes.Stsfld || code == OpCodes.Ldflda || code == OpCodes.Ldsflda)
                {
                    try
                    {
                        written.Add(method.Module.ResolveField(BitConverter.ToInt32(il, i),
                            method.DeclaringType != null ? method.DeclaringType.GetGenericArguments() : null,
                            method.IsGenericMethod ? method.GetGenericArguments() : null));
                    }
                    catch (ArgumentException)
                    {
                    }
                }
                i += OperandSize(code, il, i);
            }
        }

        private static int OperandSize(OpCode code, byte[] il, int at)
        {
            switch (code.OperandType)
            {
                case OperandType.InlineNone:
                    return 0;
                case OperandType.ShortInlineBrTarget:
                case OperandType.ShortInlineI:
                case OperandType.ShortInlineVar:
                    return 1;
                case OperandType.InlineVar:
                    return 2;
                case OperandType.InlineI8:
                case OperandType.InlineR:
                    return 8;
                case OperandType.InlineSwitch:
                    return 4 + 4 * BitConverter.ToInt32(il, at);
                default:
                    return 4;
            }
        }

        /// <summary>Public or [SerializeField] fields of a script that Unity can serialize.</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (!_serialized.TryGetValue(type, out fields))
            {
                fields = Declaring(type, typeof(MonoBehaviour))
                    .SelectMany(t => t.GetFields(Declared))
                    .Where(f => !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && CanSerialize(f.FieldType, 0))
                    .ToArray();
                _serialized[type] = fields;
            }
            return fields;
        }

        private static IEnumerable<Type> Declaring(Type type, Type stop)
        {
            for (Type t = type; t != null && t != stop && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                yield return t;
            }
        }

        private static bool CanSerialize(Type type, int depth)
        {
            if (depth > 7)
            {
                return false;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && !type.GetElementType().IsArray && CanSerialize(type.GetElementType(), depth + 1);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                return !element.IsArray && !(element.IsGenericType && element.GetGenericTypeDefinition() == typeof(List<>)) && CanSerialize(element, depth + 1);
            }
            if (type.IsValueType && type.Namespace == "UnityEngine")
            {
                return true;
            }
            return (type.IsClass || type.IsValueType) && !type.IsAbstract && !type.IsGenericType && !typeof(Delegate).IsAssignableFrom(type)
                && type.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is MonoBehaviour)
            {
                foreach (FieldInfo field in SerializedFields(from.GetType()))
                {
                    field.SetValue(to, CopyValue(field.GetValue(from), map, 0));
                }
                return;
            }
            FieldInfo[] fields;
            if (!_native.TryGetValue(from.GetType(), out fields))
            {
                fields = Declaring(from.GetType(), typeof(Behaviour)).SelectMany(t => t.GetFields(Declared)).Where(f => !f.IsInitOnly).ToArray();
                _native[from.GetType()] = fields;
            }
            foreach (FieldInfo field in fields)
            {
                object value = field.GetValue(from);
                field.SetValue(to, value is Object o ? Remap(o, map) : value);
            }
        }

        private static object Remap(Object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            return value != null && map.TryGetValue(value, out mapped) ? mapped : value;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null value, or one past the depth cut-off, stays null in the copy, whereas Unity's
            // serializer never keeps a plain [Serializable] class field null (it puts a new
            // instance there) and turns a null string into an empty one.
            if (value == null || depth > 10)
            {
                return null;
            }
            if (value is Object o)
            {
                return Remap(o, map);
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string)
            {
                return value;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            if (type.IsValueType && type.Namespace == "UnityEngine")
            {
                return value;
            }
            object result = Activator.CreateInstance(type, true);
            // Without DeclaredOnly this still returns only the private fields the type itself
            // declares, not those of its base classes, so a private [SerializeField] inherited by
            // a nested serializable class is not copied here, while Unity serializes it.
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!field.IsInitOnly && !field.IsNotSerialized && (field.IsPublic || field.IsDefined(typeof(SerializeField), true))
                    && CanSerialize(field.FieldType, 0))
                {
                    field.SetValue(result, CopyValue(field.GetValue(value), map, depth + 1));
                }
            }
            return result;
        }
    }
}
