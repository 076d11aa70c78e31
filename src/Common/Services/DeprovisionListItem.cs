/*
 * An XML item element whose text content is Text and whose description ID, description and link
 * are attributes. DescriptionID is an int, so it is written as 0 when never set.
 */
using System.Xml;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services
{
	[XmlRoot ("item", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
	public class DeprovisionListItem
	{
		private string _text;
		private int _descriptionID;
		private string _description;
		private string _link;

		[XmlText]
		public string Text { get { return _text; } set { _text = value; } }
		[XmlAttribute ("descriptionID")]
		public int DescriptionID { get { return _descriptionID; } set { _descriptionID = value; } }
		[XmlAttribute ("description")]
		public string Description { get { return _description; } set { _description = value; } }
		[XmlAttribute ("link")]
		public string Link { get { return _link; } set { _link = value; } }
	}
}
