using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    /// <summary>
    /// Defines base activity structure for activity which target can be defined in settings.
    /// </summary>
    public class XmlCRUDActivityWithTargetDefinition : XmlCRUDActivityDefinition
    {
        /// <summary>
        /// The activity target
        /// </summary>
        [XmlElement("ActivityTarget")]
        public XmlCRUDEntityDefinition ActivityTarget;
    }
}
