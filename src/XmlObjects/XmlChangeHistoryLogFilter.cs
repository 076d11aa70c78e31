using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
	/// <summary>
	/// Change history log filter object preserved in its state between XML serialization calls.
	/// </summary>
	[XmlRoot("ObjectHistoryFilter")]
	public class XmlChangeHistoryLogFilter
	{
		/// <summary>
		/// This root element has no namespace, unlike the other XML objects, so documents using the
		/// shared namespace will not match it.
		/// </summary>
		[XmlArray("Classes")]
		[XmlArrayItem("Class")]
		public XmlChangeHistoryLogClassFilter[] Classes;
	}
}
