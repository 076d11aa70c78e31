/*
 * Maps an operation report item to XML, adding the operation as an OperationFragment child
 * element.
 */
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    [XmlRoot("OperationItem", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlExecutionReportOperationItem : XmlExecutionReportBaseItem
    {
        [XmlElement("OperationFragment")]
        public XmlReportOperationFragment Operation;
    }

}
