/*
 * Maps an attribute table report item to XML, adding to the base item a twoColumns attribute,
 * three column captions as elements, and an Attributes wrapper of Attribute rows.
 */
using System;
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    [XmlRoot("AttributeTableItem", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlExecutionReportAttributeTableItem : XmlExecutionReportBaseItem
    {
        [XmlAttribute("twoColumns")]
        public Boolean TwoColumns;

        [XmlElement("Column1Name")]
        public String Column1Name;

        [XmlElement("Column2Name")]
        public String Column2Name;

        [XmlElement("Column3Name")]
        public String Column3Name;

        [XmlArrayItem("Attribute")]
        [XmlArray("Attributes")]
        public XmlExecutionReportAttributeItem[] Attributes;
    }

}
