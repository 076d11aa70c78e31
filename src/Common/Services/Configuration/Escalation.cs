/*
 * Describes configured approval escalation levels. Each EscalationLevelDefinition carries a level
 * number, approver selection rules, an expiration period and action, and escalation and
 * reassignment switches, and Clone copies it with each rule cloned. ApprovalDefinitionHelper looks
 * levels up by Level and counts a level as configured only when it and every lower level have
 * approvers. It allows timeout escalation only when ScheduledExpirationAction is "Escalate" with a
 * period above zero.
 */
using System.Security.Principal;
using System.Xml;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration {
	#region Escalation level definition classes

	public class EscalationLevelDefinition
	{
		[XmlAttribute("level")]
		public int Level;

		private readonly ParticipantSelectionRuleCollection _approvers =
			new ParticipantSelectionRuleCollection();

		[XmlElement("ScheduledExpirationPeriod")]
		public long ScheduledExpirationPeriod;

        [XmlElement("ExpirationPeriodIncludesWeekDaysOnly")]
        public bool ExpirationPeriodIncludesWeekDaysOnly = true;

		[XmlElement("ScheduledExpirationAction")]
		public string ScheduledExpirationAction;

		[XmlElement("AllowEscalationOnDemand")]
		public bool AllowEscalationOnDemand;

		[XmlElement("AllowReassignment")]
		public bool AllowReassignment;

		public EscalationLevelDefinition() { }
		public EscalationLevelDefinition(int level)
		{
			Level = level;
		}

		public ParticipantSelectionRuleCollection Approvers
		{
			get { return _approvers; }
		}

		public EscalationLevelDefinition Clone()
		{
			EscalationLevelDefinition obj = new EscalationLevelDefinition();

			obj.Level = this.Level;
			obj.ScheduledExpirationPeriod = this.ScheduledExpirationPeriod;
            obj.ExpirationPeriodIncludesWeekDaysOnly = this.ExpirationPeriodIncludesWeekDaysOnly;
			obj.ScheduledExpirationAction = this.ScheduledExpirationAction;
			obj.AllowEscalationOnDemand = this.AllowEscalationOnDemand;
			obj.AllowReassignment = this.AllowReassignment;
			foreach (ParticipantSelectionRule next in this.Approvers)
				obj.Approvers.Add(next.Clone());
			return obj;
		}
	}

	public class EscalationLevelDefinitionCollection : System.Collections.ObjectModel.Collection<EscalationLevelDefinition>
	{
		/// <summary>
		/// Collection&lt;T&gt; routes Add and Insert through InsertItem and indexer writes through
		/// SetItem, so every path passes the item to ExceptionHelpers.ThrowIfNull first.
		/// </summary>
		protected override void InsertItem(int index, EscalationLevelDefinition item)
		{
			ExceptionHelpers.ThrowIfNull(item, "item");
			base.InsertItem(index, item);
		}
		protected override void SetItem(int index, EscalationLevelDefinition item)
		{
			ExceptionHelpers.ThrowIfNull(item, "item");
			base.SetItem(index, item);
		}
	}

	#endregion
}
