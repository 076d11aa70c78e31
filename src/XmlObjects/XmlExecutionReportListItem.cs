/*
 * Maps one list entry to XML, writing both its name and description as attributes.
 */
using System;
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    [XmlRoot("ListItem", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlExecutionReportListItem
    {
        [XmlAttribute("name")]
        public String Name;

        [XmlAttribute("description")]
        public String Description;
    }

}
