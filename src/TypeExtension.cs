/*
 * Tells whether a type is a constructed List<T>; aDatabase uses this to choose JSON unwrapping.
 */
using System;
using System.Collections.Generic;

namespace BraneVia
{
    public static class TypeExtension
    {
        public static bool IsGenericList(this Type type)
        {
            if (!type.IsGenericType)
                return false;

            return type.GetGenericTypeDefinition() == typeof(List<>);
        }
    }
}
