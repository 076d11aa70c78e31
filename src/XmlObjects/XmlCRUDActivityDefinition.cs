using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    /// <summary>
    /// Represents Create / Read / Update / Delete activity definition template in XML serialization
    /// </summary>
    public class XmlCRUDActivityDefinition
    {
        /// <summary>
        /// Name goes in an attribute, while Description and Settings are written as child elements.
        /// </summary>
        [XmlAttribute("name")]
        public string Name;

        [XmlElement("Description")]
        public string Description;

        [XmlElement("Settings")]
        public CRUDSettings Settings;
    }
}
