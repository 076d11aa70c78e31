using System.Collections.ObjectModel;
using System.Security.Principal;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
    /// <summary>
    /// A SecurityIdentifierParticipantSelectionRule can be used as a
    /// ParticipantSelectionRule to name a participant by its object SID.
    /// </summary>
    public class SecurityIdentifierParticipantSelectionRule : ParticipantSelectionRule
    {
        private SecurityIdentifier _securityIdentifier;

        /// <remarks/>
        public SecurityIdentifierParticipantSelectionRule()
        {
        }

        /// <remarks/>
        public SecurityIdentifierParticipantSelectionRule(SecurityIdentifier securityIdentifier)
        {
            _securityIdentifier = securityIdentifier;
        }

        /// <summary>
        /// Gets/sets security identifier
        /// </summary>
        [XmlIgnore]
        public SecurityIdentifier SecurityIdentifier
        {
            get { return _securityIdentifier; }
            set { _securityIdentifier = value; }
        }

        /// <summary>
        /// Gets/sets SecurityIdentifier as string, for XML serialization purposes
        /// </summary>
        [XmlAttribute("sid")]
        public string SecurityIdentifierString
        {
            get { return _securityIdentifier == null ? null : _securityIdentifier.ToString(); }
            set { _securityIdentifier = value == null ? null : new SecurityIdentifier(value); }
        }

        /// <inheritdoc />
        public override bool IsValid()
        {
            return _securityIdentifier != null;
        }

        /// <inheritdoc />
        public override ParticipantSelectionRule Clone()
        {
            // SecurityIdentifier is immutable, so sharing it keeps the copy independent.
            return new SecurityIdentifierParticipantSelectionRule(_securityIdentifier);
        }
    }

    /// <summary>
    /// The strongly typed collection of ParticipantSelectionRule items
    /// </summary>
    public class ParticipantSelectionRuleCollection : Collection<ParticipantSelectionRule>
    {
    }

    /// <summary>
    /// An attribute that an attestation review shows, by its LDAP name.
    /// </summary>
    public class AttributeToReview
    {
        public AttributeToReview()
        {
        }

        public AttributeToReview(string name)
        {
            Name = name;
        }

        [XmlAttribute("name")]
        public string Name { get; set; }
    }
}
