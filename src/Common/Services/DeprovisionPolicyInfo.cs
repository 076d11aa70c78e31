/*
 * An XML deprovisionPolicy element with identifying attributes and a list of action child
 * elements. TryGetAction and AddAction search the list by a linear scan on ID, so each AddAction
 * costs one pass over the existing actions.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace ActiveRoles.Common.Services
{
	[XmlRoot ("deprovisionPolicy", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
	public class DeprovisionPolicyInfo
	{
		private readonly List<DeprovisionAction> _actions = new List<DeprovisionAction> ();

		[XmlAttribute ("name")]
		public string Name { get; set; }
		[XmlAttribute ("id")]
		public Int64 ID { get; set; }
		[XmlAttribute ("typeID")]
		public Int64 TypeID { get; set; }
		[XmlAttribute ("apeGuid")]
		public Guid ApeGuid { get; set; }
		[XmlAttribute ("apoGuid")]
		public Guid ApoGuid { get; set; }
		[XmlAttribute ("apoName")]
		public string ApoName { get; set; }
		/// <summary>
		/// The full name System.DateTime is needed below, because this string property named
		/// DateTime hides the type name inside this class.
		/// </summary>
		[XmlAttribute ("dateTime")]
		public string DateTime { get; set; }
		[XmlAttribute ("modifiedTime")]
		public System.DateTime ModifiedTime { get; set; }

		[XmlElement ("action")]
		public List<DeprovisionAction> Actions { get { return _actions; } }

		public bool TryGetAction (Int64 id, out DeprovisionAction action)
		{
			// Returns the first action whose ID matches. When none matches, action is null and the
			// result is false.
			foreach (DeprovisionAction da in _actions) {
				if (da.ID == id) {
					action = da;
					return true;
				}
			}

			action = null;
			return false;
		}

		public void AddAction (Int64 id, DeprovisionAction action)
		{
			DeprovisionAction da;

			// The action is added only when no existing action has an ID equal to the id argument;
			// action.ID itself is not checked. A duplicate is dropped without any signal to the
			// caller.
			if (TryGetAction (id, out da) == false)
				_actions.Add (action);
		}
	}
}
