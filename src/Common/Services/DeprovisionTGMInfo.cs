/*
 * Defines an XML-serializable list of scheduled task ids, plus fixed ids for the approve, reject
 * and escalate links.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services
{
	[XmlRoot("tgmInfo", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class DeprovisionTGMInfo
	{
		/// <summary>
		/// With no setter, XmlSerializer adds each taskID element to the existing list; XmlElement
		/// writes the items flat, without a wrapper element.
		/// </summary>
		[XmlElement("taskID")]
		public List<string> ScheduledLinkTaskIDs
		{
			get
			{
				return _scheduledLinkTaskIDs;
			}
		}

		private readonly List<string> _scheduledLinkTaskIDs = new List<string>();
	}

    public static class ApprovalLinkIds
    {
        public static readonly string ApproveLink = "{E73AD771-761B-424c-BF85-C57BB5026D58}";
        public static readonly string RejectLink = "{F003DA62-C739-43e1-818E-4BA5838C2C26}";
        public static readonly string EscalateLink = "{FDE71774-7349-4777-ACB0-4714B4E0FEE4}";
    }
}
