using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
	/// <summary>
	/// Represents a collection of filters specified for a particular object class when requesting a change history log.
	/// </summary>

	public class XmlChangeHistoryLogClassFilter
	{
		/// <summary>
		/// Name is the object class to which the listed attribute filters apply.
		/// </summary>
		[XmlAttribute("name")]
		public string Name;

		/// <summary>
		/// Attribute names are nested under an Attributes element, with one Attribute item per
		/// name.
		/// </summary>
		[XmlArray("Attributes")]
		[XmlArrayItem("Attribute")]
		public XmlArsAttributeName[] Attributes;
	}
}
