/*
 * Models the review form of an approval task. WellknownButtonActions names the standard buttons,
 * ActionButtonDefinition describes one button, and ActionButtonDefinitionCollection holds buttons,
 * checking each with ExceptionHelpers.ThrowIfNull. RFIReviewDefinition gathers the attribute names
 * to show, the instructions, task title, display switches and buttons; CreateDefault builds the
 * standard four-button form and Clone copies every setting into fresh collections.
 * RFIActivatedButton ties a button to an activity name and task ID, and RFIAdditionalInfo records
 * who changed an attribute and under which role.
 */
using System;
using System.Text;
using System.Security.Principal;
using System.Xml;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration {
	#region WellknownButtonActions class

	/// <summary>
	/// Fixed internal names for the standard buttons; CreateDefault stores them in InternalName,
	/// kept separate from the localized DisplayName.
	/// </summary>
	public static class WellknownButtonActions 	
	{
		public static string Approve { get { return "ButtonApprove"; } }

		public static string Reject { get { return "ButtonReject"; } }

		public static string Delegate { get { return "ButtonDelegate"; } }

		public static string Escalate { get { return "ButtonEscalate"; } }
	}

	#endregion

	#region ActionButtonDefinition class

	public class ActionButtonDefinition
	{
		[XmlAttribute("DisplayName")]
		public string DisplayName { get; set; }

		[XmlAttribute("InternalName")]
		public string InternalName { get; set; }

		[XmlAttribute("Action")]
		public ApprovalButtonActions Action { get; set; }
		
		[XmlAttribute("Show")]
		public bool Show { get; set; }

		public ActionButtonDefinition() { }

		/// <summary>
		/// Copies all four properties; Clone and the RFIActivatedButton constructor both build on
		/// this.
		/// </summary>
		public ActionButtonDefinition(ActionButtonDefinition source)
			: this()
		{
			this.DisplayName = source.DisplayName;
			this.InternalName = source.InternalName;
			this.Action = source.Action;
			this.Show = source.Show;
		}

		public ActionButtonDefinition Clone()
		{
			return new ActionButtonDefinition(this);
		}

		/// <summary>
		/// The display name is what ActionButtonDefinitionCollection.ToString quotes for each
		/// button; a null name gives an empty pair of quotes.
		/// </summary>
		public override string ToString()
		{
			return DisplayName;
		}
	}

	public class RFIActivatedButton : ActionButtonDefinition
	{
		[XmlAttribute("activityName")]
		public string ActivityName;

		[XmlAttribute("taskID")]
		public string TaskID;

		public RFIActivatedButton() { }

		public RFIActivatedButton(string activityName, string taskID, ActionButtonDefinition button)
			: base(button)
		{
			this.ActivityName = activityName;
			this.TaskID = taskID;
		}

		/// <summary>
		/// This hides rather than overrides the base Clone, so the method that runs depends on the
		/// reference type. Through an ActionButtonDefinition reference, as in
		/// RFIReviewDefinition.Clone, the base method runs and returns a plain
		/// ActionButtonDefinition without ActivityName or TaskID.
		/// </summary>
		public new RFIActivatedButton Clone()
		{
			return new RFIActivatedButton(
				this.ActivityName,
				this.TaskID,
				this);
		}

	}

	#endregion

	#region Action buttons definition collection class

	public class ActionButtonDefinitionCollection : System.Collections.ObjectModel.Collection<ActionButtonDefinition>
	{
		protected override void InsertItem(int index, ActionButtonDefinition item)
		{
			ExceptionHelpers.ThrowIfNull(item, "item");
			base.InsertItem(index, item);
		}

		protected override void SetItem(int index, ActionButtonDefinition item)
		{
			ExceptionHelpers.ThrowIfNull(item, "item");
			base.SetItem(index, item);
		}

		/// <summary>
		/// Joins display names in quotes, adding the comma separator only once the builder holds
		/// text: buttons named Approve and Reject give "Approve", "Reject", and an empty collection
		/// gives an empty string.
		/// </summary>
		public override string ToString()
		{
			StringBuilder ret = new StringBuilder();
			foreach (ActionButtonDefinition b in this)
			{
				if (ret.Length > 0)
					ret.Append(", ");
				ret.Append("\"");
				ret.Append(b.ToString());
				ret.Append("\"");
			}
			return ret.ToString();
		}
	}

	#endregion

	#region RFIReviewDefinition class
	public class RFIReviewDefinition
	{
		/// <summary>
		/// These fields are readonly and exposed without setters, so callers always work on the
		/// same instances; Clone fills the new object's own collections instead.
		/// </summary>
		private readonly AttributeNameCollection _rfiAttributesNames = new AttributeNameCollection();
		private readonly ActionButtonDefinitionCollection _actionButtons = new ActionButtonDefinitionCollection();

		private readonly AttributeNameCollection _targetObjectAttributeNames = new AttributeNameCollection();

		/// <summary>
		/// XmlElement on a collection makes XmlSerializer write each name as a separate
		/// RFIAttributesNames element, with no wrapper element around them.
		/// </summary>
		[XmlElement("RFIAttributesNames")]
		public AttributeNameCollection RFIAttributesNames
		{
			get { return _rfiAttributesNames; }
		}

		[XmlElement("RFIInstruction")]
		public string RFIInstruction { get; set; }

		[XmlAttribute("AllowChangeProperties")]
		public bool AllowChangeProperties { get; set; }

		[XmlAttribute("TurnOffModifiedPropertiesSection")]
		public bool TurnOffModifiedPropertiesSection { get; set; }

		public ActionButtonDefinitionCollection ActionButtons
		{
			get { return this._actionButtons; }
		}

		[XmlAttribute("DisableConfirmationDialog")]
		public bool DisableConfirmationDialog { get; set; }

		[XmlElement("TaskTitle")]
		public string TaskTitle { get; set; }

		[XmlElement("ShowTargetObjectAttributesNames")]
		public bool ShowTargetObjectAttributesNames { get; set; }

		[XmlElement("TargetObjectAttributesNames")]
		public AttributeNameCollection TargetObjectAttributesNames
		{
			get { return _targetObjectAttributeNames; }
		}

		[XmlAttribute("ShowOperationSummary")]
		public bool ShowOperationSummary { get; set; }

		[XmlElement("ApproversInstruction")]
		public string ApproversInstruction { get; set; }

		public static RFIReviewDefinition CreateDefault()
		{
            // The nested collection initializer calls Add on the existing ActionButtons
            // collection, giving four shown buttons in the order Approve, Reject, Escalate,
            // Delegate. The approve button maps to the Complete action, and the display texts,
            // instruction and title come from ErrorStrings.
            return new RFIReviewDefinition()
            {
                ActionButtons =
                {
                    new ActionButtonDefinition()
                    {
                        Action = ApprovalButtonActions.Complete,
                        Show = true,
                        DisplayName = ErrorStrings.Text_Approve,
                        InternalName = WellknownButtonActions.Approve
                    },
                    new ActionButtonDefinition()
                    {
                        Action = ApprovalButtonActions.Reject,
                        Show = true,
                        DisplayName = ErrorStrings.Text_Reject,
                        InternalName = WellknownButtonActions.Reject
                    },
                    new ActionButtonDefinition()
                    {
                        Action = ApprovalButtonActions.Escalate,
                        Show = true,
                        DisplayName = ErrorStrings.Text_Escalate,
                        InternalName = WellknownButtonActions.Escalate
                    },
                    new ActionButtonDefinition()
                    {
                        Action = ApprovalButtonActions.Delegate,
                        Show = true,
                        DisplayName = ErrorStrings.Text_Delegate,
                        InternalName = WellknownButtonActions.Delegate
                    }
                },
                RFIInstruction = ErrorStrings.ApprovalActivity_RFIInstruction,
                TaskTitle = ErrorStrings.ApprovalActivity_DefaultTaskTitle,
                ShowOperationSummary = true
            };
		}
		/// <summary>
		/// Names and buttons are copied item by item into the new object's collections, buttons
		/// through each one's Clone; strings and flags are copied as values.
		/// </summary>
		public RFIReviewDefinition Clone()
		{
			RFIReviewDefinition result = new RFIReviewDefinition();

			foreach (string name in this.RFIAttributesNames)
				result.RFIAttributesNames.Add(name);

			result.RFIInstruction = this.RFIInstruction;

			result.AllowChangeProperties = this.AllowChangeProperties;

			result.TurnOffModifiedPropertiesSection = this.TurnOffModifiedPropertiesSection;

			foreach (ActionButtonDefinition button in ActionButtons)
				result.ActionButtons.Add(button.Clone());

			result.DisableConfirmationDialog = this.DisableConfirmationDialog;
			result.TaskTitle = this.TaskTitle;

			result.ShowTargetObjectAttributesNames = this.ShowTargetObjectAttributesNames;

			foreach (string name in this.TargetObjectAttributesNames)
				result.TargetObjectAttributesNames.Add(name);

			result.ShowOperationSummary = this.ShowOperationSummary;

			result.ApproversInstruction = this.ApproversInstruction;

			return result;
		}
	}
	#endregion

	#region RFI additional info class

	/// <summary>
	/// The attribute name and role are written as XML attributes, while the initiator of the change
	/// is written as a ModifiedBy child element.
	/// </summary>
	public class RFIAdditionalInfo
	{
		[XmlAttribute("attributeName")]
		public string AttributeName;
		
		[XmlAttribute("modifiedByRole")]
		public string ModifiedByRole;
		
		[XmlElement("ModifiedBy")]
		public InitiatorInformation ModifiedBy;
	}
	
	#endregion
}
