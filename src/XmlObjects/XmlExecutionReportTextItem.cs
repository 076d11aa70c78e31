/*
 * Maps a text report item to XML, adding custom-text and operation-details flags as boolean
 * attributes on the base item.
 */
using System;
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    [XmlRoot("TextItem", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlExecutionReportTextItem : XmlExecutionReportBaseItem
    {
        [XmlAttribute("isCustomText")]
        public Boolean IsCustomText;

        [XmlAttribute("hasOperationDetails")]
        public Boolean HasOperationDetails;
    }

}
