/*
 * Maps one report object entry to XML, with link target and type as attributes and display name
 * and description as child elements.
 */
using System;
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    [XmlRoot("ObjectItem", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlExecutionReportObjectItem
    {
        [XmlAttribute("linkTo")]
        public String LinkTo;

        [XmlAttribute("type")]
        public ExecutionReportObjectItemType Type;

        [XmlElement("DisplayName")]
        public String DisplayName;

        [XmlElement("Description")]
        public String Description;
    }
}
