using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
	/// <summary>
	/// Holds the information about Delete Directory Object activity settings.
	/// </summary>
	[XmlRoot( "DeleteActivityDefinition", Namespace = "urn:schemas-quest-com:ActiveRolesServer" )]
	public class XmlCRUDDeleteActivityDefinition : XmlCRUDActivityDefinition
	{
		/// <summary>
		/// The activity target
		/// </summary>
		[XmlElement( "ActivityTarget" )]
		public XmlCRUDEntityDefinition ActivityTarget;
	}
}
