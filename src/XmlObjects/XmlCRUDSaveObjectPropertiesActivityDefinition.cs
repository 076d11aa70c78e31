using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
	/// <summary>
	/// Holds the information about Save Object Properties activity settings.
	/// </summary>
	[XmlRoot( "SaveObjectPropertiesActivityDefinition", Namespace = "urn:schemas-quest-com:ActiveRolesServer" )]
	public class XmlCRUDSaveObjectPropertiesActivityDefinition : XmlCRUDActivityWithTargetDefinition
	{
		/// <summary>
		/// Array of attributes that should displayed in the custom activity
		/// </summary>
		[XmlArray( "AttributeNames" )]
		[XmlArrayItem( "AttributeName" )]
		public XmlCRUDAttributeNameDefinition[] AttributeNames;
	}
}
