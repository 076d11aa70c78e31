/*
 * Maps a list report item to XML as a ListItems element wrapping ListItem entries.
 */
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    [XmlRoot("List", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlExecutionReportList : XmlExecutionReportBaseItem
    {
        [XmlArrayItem("ListItem")]
        [XmlArray("ListItems")]
        public XmlExecutionReportListItem[] ListItems;
    }

}
