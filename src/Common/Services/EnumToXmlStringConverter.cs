/*
 * Maps enum values to and from the names in their XmlEnum attributes using reflection. This lets
 * code produce and parse the same strings that XmlSerializer writes for the enum.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services
{
    public class EnumToXmlStringConverter<TEnum>
    {
        protected static string GetXmlStringValue(TEnum value)
        {
            var memberInfo = typeof (TEnum).GetMember(value.ToString())[0];
            var attributes = memberInfo.GetCustomAttributes(typeof (XmlEnumAttribute), false);
            // A member without exactly one XmlEnum attribute maps to null.
            if (attributes.Length != 1) return null;
            var attribute = (XmlEnumAttribute) attributes[0];
            return attribute.Name;
        }

        public static string Convert(TEnum value)
        {
            return GetXmlStringValue(value);
        }

        public static TEnum ConvertBack(string value)
        {
            // Single throws when no member matches, or when more than one does.
            return  Enum.GetValues(typeof(TEnum)).Cast<TEnum>()
                        .Single(enumValue => GetXmlStringValue(enumValue) == value);
        }

        public static bool ConvertBack(string stringValue, out TEnum enumValue)
        {
            // Takes the first match; when nothing matches it returns false and the default value.
            foreach (var value in Enum.GetValues(typeof(TEnum)).Cast<TEnum>().Where(value => GetXmlStringValue(value) == stringValue))
            {
                enumValue = value;
                return true;
            }

            enumValue = default(TEnum);
            return false;
        }
    }
}
