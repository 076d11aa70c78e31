/*
 * Converts directory attributes, attribute names and unified properties to the XML objects the
 * serializer writes, and back again. Each value becomes one string. Writing picks the format from
 * the value's runtime type, and reading picks the parser from the attribute's declared type, so a
 * value comes back in its own type when the declared type matches it. Null arrays add nothing when
 * read, and null values stay null in both directions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using ActiveRoles.Common.Services;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Requests
{
    /// <summary>
    /// Encrypts the secret values that are written to XML.
    /// </summary>
    public interface IXmlObjectEncryption
    {
        string EncryptString(string value);
    }

    /// <summary>
    /// Conversions between directory attributes and their XML objects.
    /// </summary>
    public static class RequestSerializationHelpers
    {
        /// <summary>
        /// Set by the caller; null means secret values are written in clear text.
        /// </summary>
        public static IXmlObjectEncryption Encryption { get; set; }

        public static XmlArsAttribute[] ConvertArsAttributeCollectionToXmlObjectArray(ArsAttributeCollection attributes)
        {
            List<XmlArsAttribute> result = new List<XmlArsAttribute>();
            foreach (ArsAttribute attribute in attributes)
            {
                List<XmlArsAttributeValue> values = new List<XmlArsAttributeValue>();
                foreach (object value in attribute)
                    values.Add(ConvertArsAttributeValueToXmlObject(value));
                // Name, operation and type are copied unchanged, and the values keep their order.
                result.Add(new XmlArsAttribute { Name = attribute.Name, Operation = attribute.Operation, Type = attribute.Type, Values = values.ToArray() });
            }
            return result.ToArray();
        }

        /// <summary>
        /// An absent array adds nothing.
        /// </summary>
        public static void ConvertXmlObjectArrayToArsAttributeCollection(XmlArsAttribute[] xmlAttributes, ArsAttributeCollection destination)
        {
            if (xmlAttributes == null)
                return;
            foreach (XmlArsAttribute xmlAttribute in xmlAttributes)
            {
                List<object> values = new List<object>();
                // An attribute written with no Value elements deserializes with a null array and
                // is added with no values.
                foreach (XmlArsAttributeValue xmlValue in xmlAttribute.Values ?? EmptyArray<XmlArsAttributeValue>.Instance)
                    values.Add(ConvertXmlObjectToArsAttributeValue(xmlValue, xmlAttribute.Type));
                // The attribute's declared type drives the parsing of every one of its values.
                destination.Add(new ArsAttribute(xmlAttribute.Name, xmlAttribute.Type, xmlAttribute.Operation, values.ToArray()));
            }
        }

        public static XmlArsAttributeName[] ConvertArsAttributeNameCollectionToXmlObjectArray(ArsAttributeNameCollection names)
        {
            List<XmlArsAttributeName> result = new List<XmlArsAttributeName>();
            foreach (string name in names)
                result.Add(new XmlArsAttributeName { Name = name });
            return result.ToArray();
        }

        public static void ConvertXmlObjectArrayToArsAttributeNameCollection(XmlArsAttributeName[] xmlNames, ArsAttributeNameCollection destination)
        {
            if (xmlNames == null)
                return;
            foreach (XmlArsAttributeName xmlName in xmlNames)
                destination.Add(xmlName.Name);
        }

        /// <summary>
        /// Writes a value in the XML form of its type: binary as base64, dates in UTC.
        /// </summary>
        public static XmlArsAttributeValue ConvertArsAttributeValueToXmlObject(object value)
        {
            string text;
            // Worked cases: bytes {1,2,3} become "AQID"; true becomes "true", the lower-case
            // XmlConvert form; 1.5 becomes "1.5" under any current culture because of
            // InvariantCulture.
            if (value == null)
                text = null;
            else if (value is byte[])
                text = Convert.ToBase64String((byte[])value);
            else if (value is DateTime)
                text = XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.Utc);
            else if (value is bool)
                text = XmlConvert.ToString((bool)value);
            else
                text = Convert.ToString(value, CultureInfo.InvariantCulture);
            return new XmlArsAttributeValue { XmlValue = text };
        }

        public static object ConvertXmlObjectToArsAttributeValue(XmlArsAttributeValue xmlValue, ArsAttributeType type)
        {
            string text = xmlValue.XmlValue;
            // Null text gives a null value whatever the type, matching the write side.
            if (text == null)
                return null;
            // Example: "42" with Int returns the int 42, and with String returns the string "42".
            // Malformed text makes the parse methods throw FormatException, and out-of-range text
            // makes int.Parse or long.Parse throw OverflowException.
            switch (type)
            {
                case ArsAttributeType.Binary:
                    return Convert.FromBase64String(text);
                case ArsAttributeType.Date:
                    // Utc mode returns a DateTime of UTC kind, matching the UTC form used on
                    // writing.
                    return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.Utc);
                case ArsAttributeType.Boolean:
                    return XmlConvert.ToBoolean(text);
                case ArsAttributeType.Int:
                    return int.Parse(text, CultureInfo.InvariantCulture);
                case ArsAttributeType.Long:
                    return long.Parse(text, CultureInfo.InvariantCulture);
                // String, and any type without its own case, returns the raw text.
                default:
                    return text;
            }
        }
    
        /// <summary>
        /// Writes the value in the XML form of the property's type.
        /// </summary>
        public static XmlUnifiedProperty ConvertUnifiedPropertyToXmlObject(UnifiedProperty property)
        {
            // Reuses the attribute value conversion, which chooses its format from the value's
            // runtime type rather than from property.Type.
            return new XmlUnifiedProperty
            {
                Name = property.Name,
                Type = property.Type,
                Value = property.Value == null ? null : ConvertArsAttributeValueToXmlObject(property.Value).XmlValue
            };
        }

        public static UnifiedProperty ConvertXmlObjectToUnifiedProperty(XmlUnifiedProperty xmlProperty)
        {
            UnifiedProperty property = new UnifiedProperty(xmlProperty.Name, xmlProperty.Type);
            if (xmlProperty.Value != null)
            {
                // Only DateTime and Boolean get typed parsing; every other property type reads
                // back as a string. For example, an int 5 is written as "5" and returns as the
                // string "5".
                ArsAttributeType type = xmlProperty.Type == UnifiedPropertyType.DateTime ? ArsAttributeType.Date
                    : xmlProperty.Type == UnifiedPropertyType.Boolean ? ArsAttributeType.Boolean : ArsAttributeType.String;
                property.Value = ConvertXmlObjectToArsAttributeValue(new XmlArsAttributeValue { XmlValue = xmlProperty.Value }, type);
            }
            return property;
        }
    }
}
