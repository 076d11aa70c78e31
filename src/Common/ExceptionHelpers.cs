/*
 * Argument guards: ArgumentNullException for null, ArgumentException for a null or empty string,
 * and NotSupportedException for writes to a read-only collection. The overloads without a name
 * pass a null parameter name.
 */
using System;

namespace ActiveRoles.Common
{
    public static class ExceptionHelpers
    {
        public static void ThrowIfNull(object value)
        {
            ThrowIfNull(value, null);
        }

        public static void ThrowIfNull(object value, string paramName)
        {
            if (value == null)
                throw new ArgumentNullException(paramName);
        }

        public static void ThrowIfNullOrEmpty(string value)
        {
            ThrowIfNullOrEmpty(value, null);
        }

        public static void ThrowIfNullOrEmpty(string value, string paramName)
        {
            if (string.IsNullOrEmpty(value))
                throw new ArgumentException("The value cannot be null or empty.", paramName);
        }

        public static void ThrowReadOnlyCollection()
        {
            throw new NotSupportedException("The collection is read-only.");
        }
    }
}
