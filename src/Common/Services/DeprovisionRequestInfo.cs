/*
 * An XML deprovisionRequest element describing one directory object (DN, GUID, name, class, folder
 * and user state) and the deprovisioning policies that apply to it. Policies are keyed by ApeGuid:
 * AddPolicyInfo refuses a second entry with the same ApeGuid, and GetPolicyInfo looks one up by
 * that value. Clear empties only the policy list.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace ActiveRoles.Common.Services
{
	[XmlRoot ("deprovisionRequest", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
	public class DeprovisionRequestInfo
	{
		private UserState	_userState;
		private string		_information;
		private string		_dn;
		private string		_policyDN;
		private Guid		_objectGuid;
		private string		_name;
		private string		_folder;
		private string		_objectClass;
		private string		_objectClassDisplaySpecifier;

		private readonly List<DeprovisionPolicyInfo> _policies = new List<DeprovisionPolicyInfo> ();

		/// <summary>
		/// Information is the element's own text content, not an attribute.
		/// </summary>
		[XmlText]
		public string Information { get { return _information; } set { _information = value; } }
		[XmlAttribute ("dn")]
		public string DN { get { return _dn; } set { _dn = value; } }
		[XmlAttribute ("policyDN")]
		public string PolicyDN { get { return _policyDN; } set { _policyDN = value; } }
		[XmlAttribute ("objectGuid")]
		public Guid ObjectGuid { get { return _objectGuid; } set { _objectGuid = value; } }
		[XmlAttribute ("name")]
		public string Name { get { return _name; } set { _name = value; } }
		[XmlAttribute ("folder")]
		public string Folder { get { return _folder; } set { _folder = value; } }
		[XmlAttribute ("objectClass")]
		public string ObjectClass { get { return _objectClass; } set { _objectClass = value; } }
		[XmlAttribute ("objectClassDisplaySpecifier")]
		public string ObjectClassDisplaySpecifier { get { return _objectClassDisplaySpecifier; } set { _objectClassDisplaySpecifier = value; } }

		[XmlElement ("deprovisionPolicy")]
		public List<DeprovisionPolicyInfo> Policies { get { return _policies; } }

		[XmlElement ("userState")]
		public UserState UserState { get { return _userState; } set { _userState = value; } }

		public bool AddPolicyInfo (DeprovisionPolicyInfo policyInfo)
		{
			foreach (DeprovisionPolicyInfo pInfo in _policies) {
				// The first policy stored for an ApeGuid is kept. A later one with the same
				// ApeGuid is rejected and false is returned, so callers can tell whether the add
				// took effect.
				if (pInfo.ApeGuid == policyInfo.ApeGuid)
					return false;
			}

			_policies.Add (policyInfo);

			return true;
		}

		public DeprovisionPolicyInfo GetPolicyInfo (Guid policyGuid)
		{
			foreach (DeprovisionPolicyInfo pInfo in _policies) {
				// Returns null when no policy has the given ApeGuid.
				if (pInfo.ApeGuid == policyGuid)
					return pInfo;
			}

			return null;
		}

		public void Clear ()
		{
			// Only the policies are removed; the DN, name and other attributes and UserState are
			// kept.
			_policies.Clear ();
		}
	}
}
