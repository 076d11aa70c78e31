using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
	/// <summary>
	/// Holds the information about Remove from Group activity settings.
	/// </summary>
	[XmlRoot( "RemoveFromGroupActivityDefinition", Namespace = "urn:schemas-quest-com:ActiveRolesServer" )]
	public class XmlCRUDRemoveFromGroupActivityDefinition : XmlCRUDGroupManagementActivityDefinition
	{
		/// <summary>
		/// Determines whether the activity would be performed on all groups persisted in request
		/// </summary>
		[XmlAttribute( "IsRemoveFromAllGroups" )]
		public bool IsRemoveFromAllGroups { get; set; }
    }
}
