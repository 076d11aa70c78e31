using System;

namespace ActiveRoles.Common.Services
{
    public enum UnifiedPropertyType
    {
        String,
        DateTime,
        Boolean
    }

    /// <summary>
    /// A named value of one of the unified types.
    /// </summary>
    public class UnifiedProperty
    {
        public UnifiedProperty(string name, UnifiedPropertyType type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; private set; }

        public UnifiedPropertyType Type { get; private set; }

        public object Value { get; set; }
    }

    /// <summary>
    /// Typed reads of a property that may be null or hold no value of that type; such a
    /// property reads as the type's default.
    /// </summary>
    public static class UnifiedPropertyHelper
    {
        public static string GetStringValue(UnifiedProperty p)
        {
            return p == null ? null : p.Value as string;
        }

        public static DateTime GetDateTimeValue(UnifiedProperty p)
        {
            return p != null && p.Value is DateTime ? (DateTime)p.Value : default(DateTime);
        }

        public static bool GetBooleanValue(UnifiedProperty p)
        {
            return p != null && p.Value is bool && (bool)p.Value;
        }

        /// <summary>
        /// The values are strings, dates and booleans, which the copy can share.
        /// </summary>
        public static UnifiedProperty Clone(UnifiedProperty p)
        {
            return p == null ? null : new UnifiedProperty(p.Name, p.Type) { Value = p.Value };
        }
    }
}
