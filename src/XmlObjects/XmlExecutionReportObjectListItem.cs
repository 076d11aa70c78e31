/*
 * Maps an object-list report item to XML, adding an Objects wrapper of Object entries to the base
 * item.
 */
using System;
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    [XmlRoot("ObjectListItem", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlExecutionReportObjectListItem : XmlExecutionReportBaseItem
    {
        [XmlArrayItem("Object")]
        [XmlArray("Objects")]
        public XmlExecutionReportObjectItem[] Objects;
    }

}
