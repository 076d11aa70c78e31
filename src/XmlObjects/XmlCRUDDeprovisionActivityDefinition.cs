using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
	/// <summary>
	/// Holds the information about Deprovision activity settings.
	/// </summary>
	[XmlRoot( "DeprovisionActivityDefinition", Namespace = "urn:schemas-quest-com:ActiveRolesServer" )]
	public class XmlCRUDDeprovisionActivityDefinition : XmlCRUDActivityDefinition
	{
		/// <summary>
		/// The activity target
		/// </summary>
		[XmlElement( "ActivityTarget" )]
		public XmlCRUDEntityDefinition ActivityTarget;
	}
}
