// Stand-in for the Unity engine: not Unity's code. Copies and fills serialized fields the way Unity's
// serializer treats them, for Instantiate, AddComponent and ScriptableObject.CreateInstance.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Serializer
    {
        private static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Public and [SerializeField] instance fields, private ones of base classes too.</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            if (!cache.TryGetValue(type, out FieldInfo[] fields))
            {
                List<FieldInfo> found = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                {
                    found.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized
                                    && !typeof(Delegate).IsAssignableFrom(f.FieldType)));
                }
                cache[type] = fields = found.ToArray();
            }
            return fields;
        }

        private static bool IsSerializedClass(Type type)
        {
            return type.IsClass && type.IsSerializable && type != typeof(string) && !typeof(Object).IsAssignableFrom(type);
        }

        private static object New(Type type)
        {
            return type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>Gives null [Serializable] classes, UnityEvents and arrays a fresh empty value.</summary>
        internal static void Fill(object target)
        {
            foreach (FieldInfo field in Fields(target.GetType()))
            {
                Type type = field.FieldType;
                object value = field.GetValue(target);
                if (value == null && type.IsArray)
                {
                    value = Array.CreateInstance(type.GetElementType(), 0);
                }
                else if (value == null && IsSerializedClass(type) || type.IsValueType && !type.IsPrimitive && !type.IsEnum)
                {
                    value = value ?? New(type);
                    Fill(value);
                }
                field.SetValue(target, value);
            }
        }

        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo field in Fields(to.GetType()))
            {
                field.SetValue(to, Copy(field.GetValue(from), map));
            }
        }

        /// <summary>
        /// Objects of the copied hierarchy are swapped for their copies and all others stay shared;
        /// arrays, lists, [Serializable] classes and structs are copied deep, and UnityEvent
        /// listeners on copied components are bound to the copies.
        /// </summary>
        internal static object Copy(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                case string _:
                    return value;
                case Object o:
                    return map.TryGetValue(o, out object copy) ? copy : o;
                case UnityEvent e:
                    UnityEvent bound = new UnityEvent();
                    foreach (UnityAction call in e.listeners)
                    {
                        bound.AddListener(call.Target != null && map.TryGetValue(call.Target, out object target)
                            ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, call.Method) : call);
                    }
                    return bound;
                case Array array:
                    Array items = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        items.SetValue(Copy(array.GetValue(i), map), i);
                    }
                    return items;
                case IList list:
                    IList copied = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list)
                    {
                        copied.Add(Copy(item, map));
                    }
                    return copied;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum)
            {
                return value;
            }
            if (type.IsValueType)
            {
                // A boxed struct read from a field is already a copy; only its references need copying.
                CopyFields(value, value, map);
                return value;
            }
            if (!IsSerializedClass(type))
            {
                return null;
            }
            object result = New(type);
            CopyFields(value, result, map);
            return result;
        }
    }
}
