using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Dranetia.Phoenix.Common.Extensions
{
    /// <summary>
    /// Deep copy of a model, field by field through the whole graph (objects reached twice are copied once, so
    /// parent links stay a graph). A field the filter refuses stays at its default in the copy; event handlers
    /// are not carried over. Strings, enums, primitives and handles (see IsShared) are shared.
    /// </summary>
    public static class ObjectCopyExtensions
    {
        public static T Copy<T>(this T source, Func<FieldInfo, bool> fieldFilter = null)
        {
            return (T)CopyValue(source, fieldFilter, new Dictionary<object, object>(ReferenceComparer.Instance));
        }

        private static object CopyValue(object value, Func<FieldInfo, bool> fieldFilter, Dictionary<object, object> copies)
        {
            if (value == null)
            {
                return null;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal || IsShared(value, type))
            {
                return value;
            }
            if (!type.IsValueType && copies.TryGetValue(value, out var done))
            {
                return done;
            }
            if (value is Array array)
            {
                var arrayCopy = (Array)array.Clone();
                copies[value] = arrayCopy;
                if (!type.GetElementType().IsPrimitive)
                {
                    var index = new int[array.Rank];
                    CopyElements(array, arrayCopy, 0, index, fieldFilter, copies);
                }
                return arrayCopy;
            }
            var copy = FormatterServices.GetUninitializedObject(type);
            if (!type.IsValueType)
            {
                copies[value] = copy;
            }
            for (var t = type; t != null; t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(field.FieldType) || (fieldFilter != null && !fieldFilter(field)))
                    {
                        continue;
                    }
                    field.SetValue(copy, CopyValue(field.GetValue(value), fieldFilter, copies));
                }
            }
            return copy;
        }

        /// <summary>
        /// Handles rather than state: delegates, reflection objects, threads and tasks, streams and OS handles,
        /// WPF's dispatcher-bound objects and the video server's live resources (SDK objects) are shared by the copy.
        /// </summary>
        private static bool IsShared(object value, Type type)
        {
            return value is Delegate || value is MemberInfo || value is Pointer || type == typeof(IntPtr)
                || value is System.Threading.Tasks.Task || value is System.Threading.Thread || value is MarshalByRefObject
                || value is System.Runtime.InteropServices.SafeHandle || value is System.Windows.Threading.DispatcherObject
                || value is System.Windows.Threading.Dispatcher || type.Assembly.GetName().Name == "Dranetia.Serenity";
        }

        private static void CopyElements(Array source, Array target, int dimension, int[] index, Func<FieldInfo, bool> fieldFilter, Dictionary<object, object> copies)
        {
            for (var i = source.GetLowerBound(dimension); i <= source.GetUpperBound(dimension); i++)
            {
                index[dimension] = i;
                if (dimension + 1 < source.Rank)
                {
                    CopyElements(source, target, dimension + 1, index, fieldFilter, copies);
                }
                else
                {
                    target.SetValue(CopyValue(source.GetValue(index), fieldFilter, copies), index);
                }
            }
        }

        private sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();
            public new bool Equals(object x, object y) => ReferenceEquals(x, y);
            public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
        }
    }
}
