/*
 * Represents an approval task within an operation. It holds the approval definition, the approver
 * list, escalation levels with the current level number, target object attributes, and the RFI
 * settings, including their action buttons. FromXmlObject builds an instance from its XML object,
 * and ToXmlObject writes it back. On the way out, ToXmlObject adds values that ApprovalTaskHelper
 * computes from this task, such as the escalation cause, delegation and expiration time.
 * AllowEscalationOnDemand and AllowReassignment also depend on ApprovalTaskHelper.GetCurrentLevel,
 * which receives the whole task. Clone goes through a protected copy constructor that shares some
 * collections with the source.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;


using ActiveRoles.XmlObjects;
using ActiveRoles.Requests;
using ActiveRoles.XmlSerialization;
using System.Xml;
using CollectionBase = System.Collections.CollectionBase;
using ActiveRoles.Common.Services.Configuration;

namespace ActiveRoles.Common.Services
{

    public class ApprovalTask : Task
    {
        /// <summary>
        /// Escalation levels are numbered from this value, so a new task whose
        /// EscalationLevelNumber keeps its default of 0 refers to the first level.
        /// </summary>
        public const int FirstEscalationLevelNumber = 0;

        public ApprovalDefinition Definition { get; set; }

        /// <summary>
        /// The field is readonly, but the copy constructor assigns it the source's list, so a clone
        /// and its source hold one and the same approver list.
        /// </summary>
        private readonly ObjectInformationList _approvers = new ObjectInformationList();
        public ObjectInformationList Approvers
        {
            get { return _approvers; }
        }

        public OperationFragment OperationFragment { get; set; }
        /// <summary>
        /// Stays Guid.Empty when the XML object has no WorkflowTaskID; ToXmlObject always writes it
        /// as a string.
        /// </summary>
        public Guid WorkflowTaskID;

        /// <summary>
        /// Owned by this task: the copy constructor and FromXmlObject fill this collection rather
        /// than replacing it.
        /// </summary>
        private readonly ArsAttributeCollection _targetObjectAttributes =
            new SimpleArsAttributeCollection();
        public ArsAttributeCollection TargetObjectAttributes { get { return _targetObjectAttributes; } }

        /// <summary>
        /// Levels are looked up by number through GetLevel; the copy constructor shares this object
        /// with the source instead of building a new one.
        /// </summary>
        private readonly EscalationLevels _levels = new EscalationLevels();

        /// <summary>
        /// A plain stored value; nothing here checks it against the levels that were added.
        /// </summary>
        public int EscalationLevelNumber { get; set; }

        public void AddEscalationLevel(EscalationLevel level)
        {
            _levels.Add(level);
        }

        public EscalationLevel GetEscalationLevel(int levelNumber)
        {
            return _levels.GetLevel(levelNumber);
        }

        public ApprovalTask()
        {
        }

        /// <summary>
        /// Falls back to false, with a trace warning, when ApprovalTaskHelper finds no current
        /// level.
        /// </summary>
        public bool AllowEscalationOnDemand
        {
            get
            {
                EscalationLevel level = ApprovalTaskHelper.GetCurrentLevel(this);
                if (level == null)
                {
                    Trace.TraceWarning("[ApprovalTask.AllowReassignment]: level == null");
                    return false;
                }
                return level.AllowEscalationOnDemand;
            }
        }

        /// <summary>
        /// True when the RFI buttons amount to plain approve and reject. That means no shown
        /// Complete button has a name other than Approve, no shown Reject button has a name other
        /// than Reject (compared case-insensitively), the Approve and Reject buttons are shown,
        /// request editing is off and no RFI attribute names are set. An empty button list counts
        /// as basic without checking the other settings. Example: Approve and Reject both shown, no
        /// edit and no attributes gives true, while adding a shown Complete button named Accept
        /// makes it false.
        /// </summary>
        public bool IsConfigurationOptionsBasic
        {
            get
            {
                if (RFIButtons.Count == 0)
                    return true;

                bool rejectAvailable = false;
                bool approveAvailable = false;
                bool isBasic = true;

                // The loop stops at the first shown renamed button, so a later hidden renamed
                // button cannot set isBasic back to true; buttons with other actions are ignored.
                for (int i = 0; i < RFIButtons.Count && isBasic != false; i++)
                {
                    ActionButtonDefinition actionButtonDefinition = RFIButtons[i];

                    if (actionButtonDefinition.Action == ApprovalButtonActions.Complete)
                    {
                        if (actionButtonDefinition.DisplayName.Equals("Approve",
                            StringComparison.OrdinalIgnoreCase))
                        {
                            // If several Complete buttons are named Approve, the Show value of the
                            // last one wins.
                            approveAvailable = actionButtonDefinition.Show;
                        }
                        else
                        {
                            //Rename the Approve button
                            isBasic = !actionButtonDefinition.Show;
                        }
                    }
                    else if (ApprovalButtonActions.Reject == actionButtonDefinition.Action)
                    {
                        if (actionButtonDefinition.DisplayName.Equals("Reject",
                            StringComparison.OrdinalIgnoreCase))
                        {
                            rejectAvailable = actionButtonDefinition.Show;
                        }
                        else
                        {
                            //Rename the Reject button
                            isBasic = !actionButtonDefinition.Show;
                        }
                    }
                }


                // Only a list without shown renamed buttons gets these checks; when no Approve or
                // Reject button is present, its flag stays false and so does the result.
                if (isBasic)
                    isBasic = rejectAvailable && approveAvailable && !RFIAllowRequestEdit && 0 == RFIAttributeNames.Count;

                return isBasic;
            }
        }

        /// <summary>
        /// Like AllowEscalationOnDemand, returns false with a trace warning when there is no
        /// current level.
        /// </summary>
        public bool AllowReassignment
        {
            get
            {
                EscalationLevel level = ApprovalTaskHelper.GetCurrentLevel(this);
                if (level == null)
                {
                    Trace.TraceWarning("[ApprovalTask.AllowReassignment]: level == null");
                    return false;
                }
                return level.AllowReassignment;
            }
        }

        /// <summary>
        /// Computed by ApprovalTaskHelper on each read; when it is null, ToXmlObject leaves
        /// ApprovalExpirationTime unset.
        /// </summary>
        public DateTime? ApprovalExpirationTime
        {
            get { return ApprovalTaskHelper.GetExpirationTime(this); }
        }

        /// <summary>
        /// When any RFI button exists, turning this on makes IsConfigurationOptionsBasic false.
        /// </summary>
        public bool RFIAllowRequestEdit;
        public RFIActivatedButton RFIActivatedButton;

        /// <summary>
        /// Any name here makes IsConfigurationOptionsBasic false, unless the button list is empty.
        /// </summary>
        private readonly ArsAttributeNameCollection _rfiAttributeNames = new SimpleArsAttributeNameCollection();

        public ArsAttributeNameCollection RFIAttributeNames
        {
            get
            {
                return _rfiAttributeNames;
            }
        }

        private readonly ActionButtonDefinitionCollection _rfiButtons = new ActionButtonDefinitionCollection();

        public ActionButtonDefinitionCollection RFIButtons
        {
            get
            {
                return _rfiButtons;
            }
        }

        private readonly ArsAttributeCollection _rfiModifiedAttributes =
            new SimpleArsAttributeCollection();

        public ArsAttributeCollection RFIModifiedAttributes
        {
            get { return _rfiModifiedAttributes; }
        }

        public string ActivityName;

        /// <summary>
        /// Used by Clone. OperationFragment is cloned, the attribute collections are copied through
        /// CopyTo into this task's own collections, and buttons are added one by one. The approver
        /// list and the escalation levels, however, are the source's own objects, so adding to them
        /// on either task shows on both.
        /// </summary>
        protected ApprovalTask(ApprovalTask source)
            : base(source)
        {
            Definition = source.Definition;
            this.WorkflowTaskID = source.WorkflowTaskID;
            if (source.OperationFragment != null)
                this.OperationFragment = source.OperationFragment.Clone();
            this._approvers = source.Approvers;
            source.TargetObjectAttributes.CopyTo(TargetObjectAttributes);
            this._levels = source._levels;
            this.EscalationLevelNumber = source.EscalationLevelNumber;

            this.ActivityName = source.ActivityName;
            this.RFIAllowRequestEdit = source.RFIAllowRequestEdit;
            this.RFIActivatedButton = source.RFIActivatedButton;
            source.RFIAttributeNames.CopyTo(RFIAttributeNames);
            source.RFIModifiedAttributes.CopyTo(RFIModifiedAttributes);

            foreach(ActionButtonDefinition button in source.RFIButtons)
            {
                this.RFIButtons.Add(button);
            }
        }

        /// <summary>
        /// ToXmlObject writes this into the XML Type field.
        /// </summary>
        public override String Type
        {
            get { return "ApprovalTask"; }
        }

        /// <summary>
        /// A null string in the XML object means the value is absent, and the task keeps whatever
        /// it starts with. Present values must parse, because new Guid and XmlConvert.ToDateTime
        /// throw on malformed text; times are read as UTC. Approvers are rebuilt as new
        /// ObjectInformation instances and levels are cloned, so the task does not share them with
        /// the XML object. Derived values that ToXmlObject writes, such as EscalationCause,
        /// Delegated, ApprovalExpirationTime and Title, are not read back.
        /// </summary>
        public static ApprovalTask FromXmlObject(XmlApprovalTask o)
        {
            ApprovalTask t = new ApprovalTask();
            if (o.Guid != null)
                t.Guid = new Guid(o.Guid);
            if (o.OperationGuid != null)
                t.OperationGuid = new Guid(o.OperationGuid);
            t.ID = o.ID;
            t.Status = o.Status;
            if (o.CreationTime != null)
                t.CreationTime = XmlConvert.ToDateTime(o.CreationTime, XmlDateTimeSerializationMode.Utc);
            if (o.ModificationTime != null)
                t.ModificationTime = XmlConvert.ToDateTime(o.ModificationTime, XmlDateTimeSerializationMode.Utc);
            if (o.CompletionTime != null)
                t.CompletionTime = XmlConvert.ToDateTime(o.CompletionTime, XmlDateTimeSerializationMode.Utc);
            t.CompletedBy = o.CompletedBy;
            t.CompletionReason = o.CompletionReason;

            if (o.Definition != null)
                t.Definition = ApprovalDefinition.FromXml(o.Definition);

            if (o.WorkflowTaskID != null)
                t.WorkflowTaskID = new Guid(o.WorkflowTaskID);

            if (o.OperationFragment != null)
                t.OperationFragment = OperationFragment.FromXmlObject(o.OperationFragment);

            if (o.Approvers != null)
            {
                foreach (ObjectInformation oi in o.Approvers)
                {
                    t._approvers.Add(new ObjectInformation(oi));
                }
            }

            if (o.Levels != null)
            {
                foreach (EscalationLevel l in o.Levels)
                {
                    t._levels.Add(l.Clone());
                }
            }

            if (o.NotificationStatus != null)
            {
                foreach (XmlTaskNotificationStatusRecord rec in o.NotificationStatus)
                {
                    t.NotificationStatus.Add(TaskNotificationStatusRecord.FromXmlObject(rec));
                }
            }


            t.EscalationLevelNumber = o.EscalationLevelNumber;

            t.RFIAllowRequestEdit = o.RFIAllowRequestEdit;

            t.RFIActivatedButton = o.RFIActivatedButton;

            if (o.RFIAttributeNames != null)
            {
                RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeNameCollection(
                   o.RFIAttributeNames, t.RFIAttributeNames);
            }

            if(o.RFIButtons != null)
            {
                foreach(ActionButtonDefinition rec in o.RFIButtons)
                {
                    // Buttons are added as they come from the XML object, without a Clone call.
                    t.RFIButtons.Add(rec);    
                }
            }

            if (o.RFIModifiedAttributes != null)
            {
                RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(
                   o.RFIModifiedAttributes, t.RFIModifiedAttributes);
            }

            t.ActivityName = o.ActivityName;

            if (o.TargetObjectAttributes != null)
            {
                RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(
                   o.TargetObjectAttributes, t.TargetObjectAttributes);
            }

            return t;
        }

        /// <summary>
        /// Approvers, Levels and RFIButtons are always written as arrays, empty when there are
        /// none, while NotificationStatus stays null when empty. Title is set only when the
        /// definition has an RFI definition. EscalationCause, Delegated and ApprovalExpirationTime
        /// are computed through ApprovalTaskHelper at write time rather than stored. Times are
        /// written as UTC, and CompletionTime only when it has a value.
        /// </summary>
        public override object ToXmlObject()
        {
            XmlApprovalTask o = new XmlApprovalTask();

            o.Version = "7.0.0";

            o.Guid = this.Guid.ToString();
            o.OperationGuid = this.OperationGuid.ToString();
            o.ID = this.ID;
            o.Status = this.Status;
            o.Type = this.Type;
            if (this.Definition != null)
                o.Definition = this.Definition.ToXml();
            o.WorkflowTaskID = this.WorkflowTaskID.ToString();
            o.CreationTime = XmlConvert.ToString(this.CreationTime, XmlDateTimeSerializationMode.Utc);
            o.ModificationTime = XmlConvert.ToString(this.ModificationTime, XmlDateTimeSerializationMode.Utc);
            if (this.CompletionTime != null)
                o.CompletionTime = XmlConvert.ToString(this.CompletionTime.Value, XmlDateTimeSerializationMode.Utc);
            o.CompletedBy = this.CompletedBy;
            o.CompletionReason = this.CompletionReason;
            if (OperationFragment != null)
                o.OperationFragment = this.OperationFragment.ToXmlObject();
            o.Approvers = new ObjectInformation[_approvers.Count];
            _approvers.CopyTo(o.Approvers, 0);
            o.Levels = new EscalationLevel[_levels.Count];
            _levels.CopyTo(o.Levels, 0);
            o.EscalationLevelNumber = this.EscalationLevelNumber;
            o.EscalationCause = ApprovalTaskHelper.GetConsolidatedEscalationCause(this);
            o.Delegated = ApprovalTaskHelper.GetIsDelegatedProperty(this);
            if (ApprovalExpirationTime != null)
                o.ApprovalExpirationTime = XmlConvert.ToString(ApprovalExpirationTime.Value, XmlDateTimeSerializationMode.Utc);
            if (this.NotificationStatus.Count > 0)
            {
                o.NotificationStatus = new XmlTaskNotificationStatusRecord[this.NotificationStatus.Count];
                int i = 0;
                foreach (TaskNotificationStatusRecord rec in this.NotificationStatus)
                {
                    o.NotificationStatus[i++] = rec.ToXmlObject();
                }
            }

            if(this.Definition != null && this.Definition.RFIDefinition != null)
            {
                o.Title = this.Definition.RFIDefinition.TaskTitle;
            }

            o.RFIAllowRequestEdit = this.RFIAllowRequestEdit;
            o.RFIActivatedButton = this.RFIActivatedButton;
            o.RFIAttributeNames =
                RequestSerializationHelpers.ConvertArsAttributeNameCollectionToXmlObjectArray(this.RFIAttributeNames);
            o.RFIModifiedAttributes =
                RequestSerializationHelpers.ConvertArsAttributeCollectionToXmlObjectArray(this.RFIModifiedAttributes);
            o.RFIButtons = new ActionButtonDefinition[this.RFIButtons.Count];
            this.RFIButtons.CopyTo(o.RFIButtons, 0);
            o.ActivityName = this.ActivityName;
            o.TargetObjectAttributes = RequestSerializationHelpers.ConvertArsAttributeCollectionToXmlObjectArray(this.TargetObjectAttributes);
            return o;
        }

        /// <summary>
        /// Returns a new task through the copy constructor, which shares the approvers and
        /// escalation levels with this one.
        /// </summary>
        public override Task Clone()
        {
            return new ApprovalTask(this);
        }
    }
}
