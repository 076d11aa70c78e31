/*
 * An XML attribute element that names a directory attribute by display name and LDAP name and
 * lists its values.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace ActiveRoles.Common.Services
{
	[XmlRoot ("attribute", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
	public class DeprovisionListAttribute
	{
		private string _name;
		private string _ldapName;

		private readonly List<string> _newValues = new List<string>();
		private readonly List<string> _oldValues = new List<string>();

		[XmlAttribute ("name")]
		public string Name { get { return _name; } set { _name = value; } }
		[XmlAttribute ("ldapName")]
		public string LdapName { get { return _ldapName; } set { _ldapName = value; } }
		/// <summary>
		/// Each value child element goes into NewValues and each prevvalue child element goes into
		/// OldValues, in document order.
		/// </summary>
		[XmlElement ("value")]
        public List<string> NewValues { get { return _newValues; } }
        [XmlElement ("prevvalue")]
        public List<string> OldValues { get { return _oldValues; } }
	}
}
