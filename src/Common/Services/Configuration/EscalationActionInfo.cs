/*
 * Records one escalation action as plain fields: the action, its reason, when it happened and who
 * started it.
 */
using System;
using System.Security.Principal;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration {
	#region Escalation action info class

	public class EscalationActionInfo
	{
	    public string Action;
	    public string Reason;
	    public DateTime DateTime;

	    public InitiatorInformation Initiator;
	}
	
	#endregion
}
