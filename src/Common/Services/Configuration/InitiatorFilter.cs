using System;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
    /// <summary>
    /// Base class for filters that use initiator
    /// </summary>
    [XmlInclude(typeof(SecurityIdentifierInitiatorFilter))]
    [XmlInclude(typeof(ApplicationGuidInitiatorFilter))]
	public abstract class InitiatorFilter
	{
		/// <summary>
		/// Identifies the type of the initiator enclosed in derived classes
		/// </summary>
		public abstract string InitiatorType
		{
			get;
		}

		/// <remarks/>
		public abstract bool IsValid();
	}

    /// <summary>
    /// Derived class representing an initiator filter operating on a Guid
    /// </summary>
    public class ApplicationGuidInitiatorFilter : InitiatorFilter
    {
        private Guid _application;

        /// <remarks/>
        public ApplicationGuidInitiatorFilter()
        {
        }

        /// <remarks/>
        public ApplicationGuidInitiatorFilter(Guid application)
        {
            _application = application;
        }

        /// <inheritdoc />
        [XmlIgnore]
        public override string InitiatorType
        {
            get
            {
                // This fixed string identifies the filter kind; it is marked XmlIgnore, so it is
                // never written to XML.
                return "ApplicationGuid";
            }
        }

        /// <summary>
        /// Gets/sets application
        /// </summary>
        [XmlAttribute("guid")]
        public Guid Application
        {
            get
            {
                return _application;
            }
            set
            {
                _application = value;
            }
        }

        /// <inheritdoc />
        public override bool IsValid()
        {
            // An unset application Guid counts as invalid, so the default constructor alone never
            // yields a valid filter.
            return _application != Guid.Empty;
        }
    }

    /// <summary>
    /// A SecurityIdentifierInitiatorFilter can be used as an InitiatorFilter
    /// to select a workflow based on the object SID of the native application
    /// account used to request the operation.
    /// </summary>
    public class SecurityIdentifierInitiatorFilter : InitiatorFilter
    {
        private System.Security.Principal.SecurityIdentifier _securityIdentifier;

        /// <remarks/>
        public SecurityIdentifierInitiatorFilter()
        {
        }

        /// <remarks/>
        public SecurityIdentifierInitiatorFilter(System.Security.Principal.SecurityIdentifier securityIdentifier)
        {
            _securityIdentifier = securityIdentifier;
        }

        /// <inheritdoc />
        [XmlIgnore]
        public override string InitiatorType
        {
            get
            {
                return "SecurityIdentifier";
            }
        }

        /// <summary>
        /// Gets/sets security identifier
        /// </summary>
        [XmlIgnore]
        public System.Security.Principal.SecurityIdentifier SecurityIdentifier
        {
            get
            {
                return _securityIdentifier;
            }
            set
            {
                _securityIdentifier = value;
            }
        }

        /// <summary>
        /// Gets/sets SecurityIdentifier as string, for XML serialization purposes
        /// </summary>
        [XmlAttribute("sid")]
        public string SecurityIdentifierString
        {
            // SecurityIdentifier cannot be serialized directly, so the SID travels as its string
            // form in the "sid" attribute.
            get
            {
                if (_securityIdentifier == null)
                    return null;
                return _securityIdentifier.ToString();
            }
            set
            {
                // A missing attribute leaves the SID null; any non-null string must be a
                // well-formed SID or the SecurityIdentifier constructor throws during
                // deserialization.
                if (value == null)
                {
                    _securityIdentifier = null;
                }
                else
                {
                    _securityIdentifier = new System.Security.Principal.SecurityIdentifier(value);
                }
            }
        }

        /// <inheritdoc />
        public override bool IsValid()
        {
            // Valid only once a SID has been supplied, whether by constructor, property or XML.
            return _securityIdentifier != null;
        }
    }
}
