using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    /// <summary>
    /// Holds the information about Modify Object activity settings.
    /// </summary>
    [XmlRoot( "UpdateActivityDefinition", Namespace = "urn:schemas-quest-com:ActiveRolesServer" )]
    public class XmlCRUDUpdateActivityDefinition : XmlCRUDActivityWithTargetDefinition
    {
        /// <summary>
        /// Updated attributes
        /// </summary>
        [XmlArray( "Attributes" )]
        [XmlArrayItem( "Attribute" )]
        public XmlCRUDAttributeDefinition[] Attributes;
    }
}
