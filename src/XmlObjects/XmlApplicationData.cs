/*
 * Serializes an application data entry as an element holding an optional guid attribute and a Data
 * element carrying an XML document.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
	/// <summary>
	/// Represents an application data entry in XML serialization.
	/// </summary>

	[XmlRoot("ApplicationData", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlApplicationData
	{
		[XmlAttribute("guid")]
		public string GuidString
		{
			get
			{
				if (!Guid.HasValue)
					return null;
				return Guid.Value.ToString();
			}
			set
			{
				// Null or empty attribute text yields no GUID; malformed text throws.
				if (string.IsNullOrEmpty(value))
				{
					Guid = null;
					return;
				}
				Guid = new System.Guid(value);
			}
		}

		[XmlIgnore]
		public Guid? Guid;

		[XmlElement("Data")]
		public XmlDocument Data;
	}
}
