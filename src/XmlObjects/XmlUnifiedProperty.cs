/*
 * Defines the XML shapes for a typed name/value property, written as name and type attributes with
 * the value as element text, and for a root element that holds several deprovision request
 * reports.
 */
using System.Xml.Serialization;
using ActiveRoles.Common.Services;

namespace ActiveRoles.XmlObjects
{
    public class XmlUnifiedProperty
    {
        [XmlAttribute("name")]
        public string Name;

        [XmlAttribute("type")]
        public UnifiedPropertyType Type;

        [XmlText]
        public string Value;
    }

    /// <summary>
    /// The reports of several deprovisioning requests.
    /// </summary>
    [XmlRoot("deprovisionReports", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class DeprovisionReports
    {
        /// <summary>
        /// Each report becomes its own deprovisionRequest child directly under the root, with no
        /// wrapping array element.
        /// </summary>
        [XmlElement("deprovisionRequest")]
        public DeprovisionRequestInfo[] Reports;
    }
}
