using System.Xml;
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    /// <summary>
    /// Specifies operation extensin.
    /// </summary>
    [XmlRoot("Extension", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlOperationExtension
    {
        /// <summary>
        /// Extension name.
        /// </summary>
        [XmlAttribute("name")]
        public string Name;

        /// <summary>
        /// Extension XML data.
        /// </summary>
        [XmlAnyElement]
        public XmlDocument XmlData;
    }
}
