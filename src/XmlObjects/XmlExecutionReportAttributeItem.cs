/*
 * Maps one attribute row of an execution report to XML, with name and type as attributes and old
 * and new values each wrapped in their own element of Value children.
 */
using System;
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    [XmlRoot("AttributeItem", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlExecutionReportAttributeItem
    {
        [XmlAttribute("name")]
        public String Name;

        [XmlAttribute("type")]
        public ArsAttributeType Type;

        [XmlArrayItem("Value")]
        [XmlArray("OldValues")]
        public XmlArsAttributeValue[] OldValues;

        [XmlArrayItem("Value")]
        [XmlArray("NewValues")]
        public XmlArsAttributeValue[] NewValues;
    }
}
