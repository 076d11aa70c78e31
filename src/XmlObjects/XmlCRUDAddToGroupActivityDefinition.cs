using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    /// <summary>
    /// Holds the information about Add to Group activity settings.
    /// </summary>
    [XmlRoot( "AddToGroupActivityDefinition", Namespace = "urn:schemas-quest-com:ActiveRolesServer" )]
    public class XmlCRUDAddToGroupActivityDefinition : XmlCRUDGroupManagementActivityDefinition
    {
    }
}
