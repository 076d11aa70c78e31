using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
	/// <summary>
	/// Defines entity in Active Roles (e.g. an object)
	/// </summary>
	public class XmlCRUDEntityDefinition
	{
		/// <summary>
		/// The rule that defines entity in Active Roles
		/// </summary>
		[XmlArray("Rule")]
		public ArsToken[] Rule;
	}
}
