using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
	/// <summary>
	/// Holds the information about Undeprovision activity settings.
	/// </summary>
	[XmlRoot( "UndeprovisionActivityDefinition", Namespace = "urn:schemas-quest-com:ActiveRolesServer" )]
	public class XmlCRUDUndeprovisionActivityDefinition : XmlCRUDActivityDefinition
	{
		/// <summary>
		/// The activity target
		/// </summary>
		[XmlElement( "ActivityTarget" )]
        public XmlCRUDEntityDefinition ActivityTarget;
    }
}
