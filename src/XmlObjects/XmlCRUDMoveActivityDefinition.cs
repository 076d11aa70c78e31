using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    /// <summary>
    /// Holds the information about Move Directory Object activity settings.
    /// </summary>
    [XmlRoot( "MoveActivityDefinition", Namespace = "urn:schemas-quest-com:ActiveRolesServer" )]
    public class XmlCRUDMoveActivityDefinition : XmlCRUDActivityWithTargetDefinition
    {
        /// <summary>
        /// Defines the objects new container.
        /// </summary>
        [XmlElement( "TargetContainer" )]
        public XmlCRUDEntityDefinition TargetContainer;
    }
}
