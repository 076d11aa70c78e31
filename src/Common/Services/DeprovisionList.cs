/*
 * An XML-serializable list with an integer id attribute and repeated attribute and item child
 * elements in the Active Roles namespace. Both lists are created once and exposed without setters,
 * so the serializer fills them in place when it reads the XML.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace ActiveRoles.Common.Services
{
	[XmlRoot ("list", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
	public class DeprovisionList
	{
		private int _id;

		private readonly List<DeprovisionListAttribute> _attributes =
			new List<DeprovisionListAttribute> ();

		private readonly List<DeprovisionListItem> _items =
			new List<DeprovisionListItem> ();

		// default constructor
		public DeprovisionList ()
		{
		}

		// available constructors
		public DeprovisionList (int id)
		{
			_id = id;
		}

		[XmlAttribute ("id")]
		public int ID { get { return _id; } set { _id = value; } }
		/// <summary>
		/// Each attribute element maps to one list entry, with no wrapping element.
		/// </summary>
		[XmlElement ("attribute")]
		public List<DeprovisionListAttribute> Attributes { get { return _attributes; } }
		[XmlElement ("item")]
		public List<DeprovisionListItem> Items { get { return _items; } }
	}
}
