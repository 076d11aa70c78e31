using System;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
	/// <summary>
	/// Base class for determining how a workflow activity, such as approval,
	/// notification or automatic acceptance should choose its participants.
	/// </summary>
    [XmlInclude(typeof(SecurityIdentifierParticipantSelectionRule))]
    [XmlInclude(typeof(ScriptParticipantSelectionRule))]
    [XmlInclude(typeof(LinkParticipantSelectionRule))]
	public abstract class ParticipantSelectionRule
	{
        /// <remarks/>
        public abstract bool IsValid();

        /// <summary>
        /// Returns a copy of the ParticipantSelectionRule instance
        /// </summary>
        public abstract ParticipantSelectionRule Clone();
	}

	/// <summary>
	/// A LinkParticipantSelectionRule can be used as a
	/// ParticipantSelectionRule to identify the recipients through a common
	/// directory link.
	/// </summary>
	public class LinkParticipantSelectionRule : ParticipantSelectionRule
	{
		private string _subject = string.Empty;
		private string _attributeName = string.Empty;

		/// <summary>
		/// Constructs a LinkParticipantSelectionRule instance
		/// </summary>
		public LinkParticipantSelectionRule()
		{
		}

		/// <summary>
		/// Constructs a LinkParticipantSelectionRule instance with the given
		/// subject and attribute name.
		/// </summary>
		/// <param name="subject">The name or display name of the parent
		/// object.</param>
		/// <param name="attributeName">The LDAP name of the attribute that
		/// represents the relation between the parent object and its
		/// children.</param>
		public LinkParticipantSelectionRule(string subject, string attributeName)
		{
			_subject = subject;
			_attributeName = attributeName;
		}

		/// <summary>
		/// Gets/sets the name or display name of the directory object relative
		/// to whose attribute value the participants will be evaluated. The
		/// subject is usually "Initiator", but may also be other objects'
		/// name.
		/// </summary>
		[XmlAttribute("subject")]
		public string Subject
		{
			get { return _subject; }
			set { _subject = value; }
		}

		/// <summary>
		/// Gets/sets the LDAP name of the attribute that represents
		/// the relation between the parent object and its children.
		/// </summary>
		[XmlAttribute("attribute")]
		public string AttributeName
		{
			get { return _attributeName; }
			set { _attributeName = value; }
		}

        /// <inheritdoc />
        public override bool IsValid()
        {
            // Both subject and attribute must be non-empty; the constructor accepts nulls and does
            // not enforce this.
            return !string.IsNullOrEmpty(_subject) && !string.IsNullOrEmpty(_attributeName);
        }

        /// <inheritdoc />
        public override ParticipantSelectionRule Clone()
        {
            // Strings are immutable, so copying the two references gives a fully independent rule.
            return new LinkParticipantSelectionRule(Subject, AttributeName);
        }
	}

    /// <summary>
    /// A ScriptParticipantSelectionRule can be used as a
    /// ParticipantSelectionRule to identify the recipient through Active Roles
    /// server configuration scripts.
    /// </summary>
    public class ScriptParticipantSelectionRule : ParticipantSelectionRule
    {
        private Guid _module;
        private string _function = string.Empty;

        /// <summary>
        /// Constructs a ScriptParticipantSelectionRule instance
        /// </summary>
        public ScriptParticipantSelectionRule()
        {
        }

        /// <summary>
        /// Constructs a ScriptParticipantSelectionRule instance with the given
        /// module and function.
        /// </summary>
        /// <param name="module">The Guid of the script module to be run to
        /// determine the participants.</param>
        /// <param name="function">The name of the function in the module to be
        /// run to determine the participants.</param>
        public ScriptParticipantSelectionRule(Guid module, string function)
        {
            _module = module;
            _function = function;
        }

        /// <summary>
        /// Gets/sets the Guid of the Active Roles server configuration script module
        /// </summary>
        [XmlAttribute("module")]
        public Guid Module
        {
            get { return _module; }
            set { _module = value; }
        }

        /// <summary>
        /// Gets/sets the name of the function in the module to be run to
        /// determine the participants.
        /// </summary>
        [XmlAttribute("function")]
        public string Function
        {
            get { return _function; }
            set { _function = value; }
        }

        /// <inheritdoc />
        public override bool IsValid()
        {
            // A script rule requires both a non-empty module Guid and a function name.
            return _module != Guid.Empty && !string.IsNullOrEmpty(_function);
        }

        /// <inheritdoc />
        public override ParticipantSelectionRule Clone()
        {
            // Guid is a value type and strings are immutable, so this copy shares no mutable state
            // with the original.
            return new ScriptParticipantSelectionRule(Module, Function);
        }
    }
}
