/*
 * Holds the run-time state of approval escalation. EscalationLevel tracks one level's approvers,
 * expiration time and action, and escalation cause, along with who escalated and why. It also
 * keeps a history of ReassignmentData entries, each listing the approvers added with an initiator,
 * reason and time. ApprovalEscalationCause supplies the cause strings, starting with None. Clone
 * on both classes builds new lists, new ObjectInformation entries and cloned initiators rather
 * than reusing the source's.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration {
	#region Escalation cause class

	public class ApprovalEscalationCause
	{

	    public static string None = "None";
	    public static string Timeout = "Timeout";
	    public static string OnDemand = "On demand";

	    public static string Any = "Any";
	}
	
	#endregion

	#region Escalation level class

	public class EscalationLevel
	{
		/// <summary>
		/// Starts as ApprovalEscalationCause.None; the value is a plain string, so comparisons with
		/// the cause fields in C# go by string value.
		/// </summary>
		public string EscalationCause = ApprovalEscalationCause.None;
		public DateTime? ScheduledExpirationTime;
		public string ScheduledExpirationAction;
		public bool AllowEscalationOnDemand;
		public bool AllowReassignment;

		public DateTime? EscalationDateTime;
		public InitiatorInformation EscalationInitiator;
		public string EscalationReason;

		/// <summary>
		/// These readonly fields are exposed without setters: callers fill the lists in place and
		/// can never replace them, so Clone adds into the new object's own lists.
		/// </summary>
		private readonly ObjectInformationList _approvers = new ObjectInformationList();
		private readonly List<ReassignmentData> _reassignment = new List<ReassignmentData>();

		public EscalationLevel() { }
		public EscalationLevel(int levelNumber)
		{
			LevelNumber = levelNumber;
		}

		public int LevelNumber { get; set; }

		public ObjectInformationList Approvers
		{
			get { return _approvers; }
		}

		public List<ReassignmentData> Reassignment
		{
			get { return _reassignment; }
		}

		public EscalationLevel Clone()
		{
			EscalationLevel clone = new EscalationLevel();

			clone.LevelNumber = this.LevelNumber;
			
			foreach (ObjectInformation approver in this._approvers)
				clone._approvers.Add(new ObjectInformation(approver));

			clone.ScheduledExpirationTime = this.ScheduledExpirationTime;
			clone.ScheduledExpirationAction = this.ScheduledExpirationAction;
			clone.AllowEscalationOnDemand = this.AllowEscalationOnDemand;
			clone.AllowReassignment = this.AllowReassignment;
			clone.EscalationDateTime = this.EscalationDateTime;
			clone.EscalationCause = this.EscalationCause;

			// The initiator is cloned only when present; a null initiator stays null in the copy.
			if (this.EscalationInitiator != null)
				clone.EscalationInitiator = this.EscalationInitiator.Clone(); 

			clone.EscalationReason = this.EscalationReason;

			foreach (ReassignmentData r in this._reassignment)
				clone._reassignment.Add(r.Clone());
			return clone;
		}
	}
	
	#endregion

	#region Reassignment data class

	public class ReassignmentData
	{
		private readonly ObjectInformationList _addedApprovers = new ObjectInformationList();

		public ObjectInformationList AddedApprovers
		{
			get { return _addedApprovers; }
		}

        public InitiatorInformation ReassignmentInitiator;
		public string ReassignmentReason;
		
		/// <summary>
		/// Not nullable, so an entry whose time is never set keeps default(DateTime).
		/// </summary>
		public DateTime DateTime;

		public ReassignmentData Clone()
		{
			ReassignmentData clone = new ReassignmentData();
			if (this.ReassignmentInitiator != null)
				clone.ReassignmentInitiator = this.ReassignmentInitiator.Clone();
			clone.ReassignmentReason = this.ReassignmentReason;
			foreach (ObjectInformation next in this._addedApprovers)
				clone._addedApprovers.Add(new ObjectInformation(next));
			clone.DateTime = this.DateTime;
			return clone;
		}
	}

	#endregion

}
