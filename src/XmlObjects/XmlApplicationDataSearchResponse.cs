using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
	/// <summary>
	/// Represents a response provided by an application data search request in XML serialization.
	/// </summary>
	
	[XmlRoot("ApplicationDataSearchResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlApplicationDataSearchResponse
	{
		/// <summary>
		/// The list is written inside a wrapping ApplicationDataCollection element, with one
		/// ApplicationData item per entry.
		/// </summary>
		[XmlArray("ApplicationDataCollection")]
		[XmlArrayItem("ApplicationData", typeof(XmlApplicationData))]
		public XmlApplicationData[] ApplicationDataCollection;
	}
}
