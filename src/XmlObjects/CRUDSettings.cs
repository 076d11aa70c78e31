using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    /// <summary>
    /// Holds common settings for CRUD activities, such as Create, Delete, Deprovision, Undeprovision, Move,
    /// Update, SaveObjectProperties, AddToGroup.
    /// </summary>
    public class CRUDSettings : ActivitySettings
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value that indicates whether the activity should recurse into evaluating security defined by workflows.
        /// </summary>
        /// <value>
        /// <b>True</b> if the administrator chooses to allow recursion.
        /// </value>
        /// <remarks>
        /// <para>If the administrator chooses to allow recursion, the query-based distribution rule evaluates
        /// membership in the distribution group once again from within the distribution rule.</para>
        ///
        /// <para>Recursion is not recommended since it may degrade the performance of Active Roles Server.</para>
        ///
        /// <para>The default value is false.</para>
        /// </remarks>
        [XmlElement("AllowWorkflowRecursion")]
        public bool AllowWorkflowRecursion
        { get; set; }

        /// <summary>
        /// Gets or sets settings for the Enter reason for approval? prompt.
        /// </summary>
        /// <value>
        /// <see cref="CRUDOperationReasonForApproval"/>, holds the information about settings for the Enter reason for approval? prompt.
        /// </value>
        /// <remarks>
        /// <para>The alert that operation will be subject to approval.</para>
        /// <para>If the approval is enforced, a user may be offered the option to type a reason for approval.
        /// This option appears as the Enter reason for approval? prompt. If the prompt is used, the user can enter
        /// the reason for approval – the prompt does not allow skipping its input but can be canceled.</para>
        /// <para>A value entered with the Enter reason for approval? prompt overrides the Operation Reason
        /// argument of the Create Approval Request activity.</para>
        /// <para>Active Roles Server notifies the approver about the request for approval of the operation.
        /// Message sent to the approver contains the reason for approval provided by the requester.</para>
        /// </remarks>
        [XmlElement("OperationReasonForApproval")]
        public CRUDOperationReasonForApproval OperationReasonForApproval
        { get; set; }

        /// <summary>
        /// Gets or sets the value that indicates whether the activity overrides the enforced approval requirement.
        /// </summary>
        /// <value>
        ///   <b>true</b> if the activity overrides the enforced approval requirement; otherwise, <b>false</b>. The default value is <b>false</b>.
        /// </value>
        [XmlElement("OverrideEnforceApproval")]
        public bool OverrideEnforceApproval
        { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the operation for the activity
        /// should be subject to approval, overriding the approval status of the policy.
        /// </summary>
        /// <value>
        ///   <b>true</b> if the operation should be subject to approval, or <b>false</b> if no approval is needed.
        ///   The default value is <b>false</b>.
        /// </value>
        /// <remarks>
        /// If set to <b>false</b>, Active Roles Server executes the operation immediately or schedules the
        /// operation for later execution. However, managers may still override this setting by applying
        /// the <i>EnforceApproval</i> policy option.
        /// </remarks>
        [XmlElement("EnforceApproval")]
        public bool EnforceApproval
        { get; set; }
        #endregion Properties

        #region .ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="CRUDSettings"/> class.
        /// </summary>
        public CRUDSettings()
        {
            // The reason settings start as a fresh instance so the copy constructor, which
            // dereferences this member, and callers reading its flags never meet null after
            // default construction.
            OperationReasonForApproval = new CRUDOperationReasonForApproval();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CRUDSettings"/> class by using data from the specified
        /// <see cref="CRUDSettings"/> instance.
        /// </summary>
        /// <param name="obj">A <see cref="CRUDSettings"/> instance with which to populate the current instance.</param>
        public CRUDSettings(CRUDSettings obj)
            : base(obj)
        {
            // The reason settings are copied into a new instance rather than shared, so the clone
            // can change its override flags or text independently; a null
            // OperationReasonForApproval on the source throws here.
            OperationReasonForApproval = new CRUDOperationReasonForApproval(obj.OperationReasonForApproval);
            // The approval flags are value types and copy exactly; OverrideEnforceApproval and
            // EnforceApproval are copied as a pair so the clone keeps the same combination of
            // override and requirement.
            OverrideEnforceApproval = obj.OverrideEnforceApproval;
            EnforceApproval = obj.EnforceApproval;
            // AllowWorkflowRecursion defaults to false when omitted from the XML, so a copied
            // false value and a missing element behave the same way.
            AllowWorkflowRecursion = obj.AllowWorkflowRecursion;
        }
        #endregion .ctor

        /// <summary>
        /// Clone always returns a CRUDSettings built by the copy constructor, so a subclass that
        /// does not override Clone comes back as the base type and loses its own fields.
        /// </summary>
        public override object Clone()
        {
            // The copy is deep for the reason settings and the control list but shares
            // SecurityContext, because the base constructor assigns that reference as is.
            return new CRUDSettings(this);
        }
    }

    /// <summary>
    /// Contains settings for the Enter reason for approval prompt.
    /// </summary>
    public class CRUDOperationReasonForApproval
    {
        #region Properties
        /// <summary>
        /// Gets or sets a value that indicates whether the activity overrides the Operation Reason value of the approval definition.
        /// </summary>
        /// <value>
        /// <b>true</b> if the activity overrides the Operation Reason value; otherwise, <b>false</b>. The default value is <b>false</b>.
        /// </value>
        /// <seealso cref="NewOperationReason"/>
        [XmlElement("OverrideOperationReason")]
        public bool OverrideOperationReason
        { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the activity overrides only an empty Operation Reason value of the approval definition.
        /// </summary>
        /// <value>
        /// <b>true</b> if the activity overrides only an empty Operation Reason value; otherwise, <b>false</b>. The default value is <b>false</b>.
        /// </value>
        /// <seealso cref="NewOperationReason"/>
        [XmlElement("OverrideEmptyOperationReasonOnly")]
        public bool OverrideEmptyOperationReasonOnly
        { get; set; }

        /// <summary>
        /// Gets or sets an explanation to be provided for approval requests created by the activity.
        /// </summary>
        /// <value>
        /// The explanation provided for approval requests created by the activity.
        /// </value>
        /// <remarks>
        /// <para>If the <see cref="OverrideOperationReason"/> property is set to <b>true</b>, the activity sets
        /// the <b>Operation Reason</b> to the value specified by the <b>NewOperationReason</b> argument.</para>
        ///
        /// <para>If the <see cref="OverrideOperationReason"/> property is set to <b>false</b> and at the same time and
        /// <see cref="OverrideEmptyOperationReasonOnly"/> property is set to <b>true</b>, the activity sets the
        /// <b>Operation Reason</b> to the value specified by the <b>NewOperationReason</b> argument, only if the
        /// <b>Operation Reason</b> of the approval definition is empty as defined by a policy.</para>
        ///
        /// <para>If the <see cref="OverrideOperationReason"/> and <see cref="OverrideEmptyOperationReasonOnly"/> properties
        /// are both set to <b>false</b>, the activity does not use the <b>NewOperationReason</b> value.</para>
        /// </remarks>
        [XmlElement("NewOperationReason")]
        public string NewOperationReason
        { get; set; }
        #endregion Properties

        #region .ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="CRUDOperationReasonForApproval"/> class.
        /// </summary>
        public CRUDOperationReasonForApproval()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CRUDOperationReasonForApproval"/> class by using data from the
        /// specified <see cref="CRUDOperationReasonForApproval"/> instance.
        /// </summary>
        /// <param name="obj">A <see cref="CRUDOperationReasonForApproval"/> instance with which to populate the current instance.</param>
        public CRUDOperationReasonForApproval(CRUDOperationReasonForApproval obj)
        {
            // All three members are copied as values; the string is immutable, so sharing
            // NewOperationReason between the copy and the source is harmless.
            OverrideOperationReason = obj.OverrideOperationReason;
            OverrideEmptyOperationReasonOnly = obj.OverrideEmptyOperationReasonOnly;
            // The text is kept even when both override flags are false; in that case the activity
            // ignores it, so an unused reason survives a copy unchanged.
            NewOperationReason = obj.NewOperationReason;
        }
        #endregion .ctor
    }
}
