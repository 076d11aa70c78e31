/*
 * Holds the XML-serializable settings of one attestation definition: identity, schedule, reviewer
 * flags, conditions, mail and notification settings, and a set of nested sections. A single static
 * XmlSerializer, built once for the type, backs both ToXml overloads and both FromXml overloads,
 * and the string forms wrap the XmlWriter and XmlReader forms. Most properties are plain field
 * wrappers, so the field initializers are the values an instance has before any XML is applied.
 * AttestationReview.SetPropertiesFromAttestation reads these properties to seed a review, so
 * changing a default here also changes what new reviews start from.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml;
using System.Text;
using System.IO;

namespace ActiveRoles.Common.Services.Configuration
{
    /// <summary>
    /// Where a member carries an XmlAttribute or XmlElement name, that string, not the property
    /// name, is what appears in the XML, so changing one of those strings stops existing documents
    /// from mapping onto the property.
    /// </summary>
    [Obsolete]
    public class Attestation
    {
        #region Constructor

        public Attestation()
        {
        }

        #endregion

        #region Attestation itself

        #region Identity

        /// <summary>
        /// Guid.Empty here means no identity has been assigned; IsValid rejects an instance that
        /// still holds it.
        /// </summary>
        private Guid _guid = Guid.Empty;
        [XmlAttribute("guid")]
        public Guid Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }

        /// <summary>
        /// Starts as an empty string, and the setter passes every incoming value to
        /// ExceptionHelpers.ThrowIfNullOrEmpty before storing it, so this empty default is what
        /// IsValid looks for when Name has never been assigned.
        /// </summary>
        private String _name = "";
        [XmlAttribute("name")]
        public String Name
        {
            get { return _name; }

            set
            {
                ExceptionHelpers.ThrowIfNullOrEmpty(value);
                _name = value;
            }
        }

        private String _description = String.Empty;
        [XmlAttribute("description")]
        public String Description
        {
            get { return _description; }
            set { _description = value; }
        }

        #endregion

        #region Schedule

        /// <summary>
        /// Null unless it is set or present in the XML;
        /// AttestationReview.SetPropertiesFromAttestation checks for null before asking the
        /// schedule for a previous run time or a duration.
        /// </summary>
        private AttestationSchedule _schedule = null;
        [XmlElement("Schedule")]
        public AttestationSchedule Schedule
        {
            get { return _schedule; }
            set { this._schedule = value; }
        }

        #endregion

        /// <summary>
        /// Defaults to 1, whereas AttestationReview.Type defaults to 0, and
        /// SetPropertiesFromAttestation does not copy Type into a review.
        /// </summary>
        private int _type = 1;
        [XmlAttribute("type")]
        public int Type
        {
            get { return _type; }
            set { _type = value; }
        }

        private AttestationUseCases _useCase;
        [XmlAttribute("useCase")]
        public AttestationUseCases UseCase
        {
            get { return _useCase; }
            set { _useCase = value; }
        }

        private bool _certifyByPrimaryOwner = true;
        [XmlAttribute("certifyByPrimaryOwner")]
        public Boolean CertifyByPrimaryOwner
        {
            get { return _certifyByPrimaryOwner; }
            set { _certifyByPrimaryOwner = value; }
        }

        private bool _certifyBySecondaryOwners = false;
        [XmlAttribute("certifyBySecondaryOwners")]
        public Boolean CertifyBySecondaryOwners
        {
            get { return _certifyBySecondaryOwners; }
            set { _certifyBySecondaryOwners = value; }
        }

        private bool _isAutomaticDeprovisioningEnabled = false;
        [XmlAttribute("isAutomaticDeprovisioningEnabled")]
        public Boolean IsAutomaticDeprovisioningEnabled
        {
            get { return _isAutomaticDeprovisioningEnabled; }
            set { _isAutomaticDeprovisioningEnabled = value; }
        }

        private String[] _supervisors;
        [XmlArray("Supervisors"), XmlArrayItem("Supervisor")]
        public String[] Supervisors
        {
            get { return _supervisors; }
            set { _supervisors = value; }
        }

        private AttestationCondition[] _conditions;
        [XmlArray("Conditions"), XmlArrayItem("Condition")]
        public AttestationCondition[] Conditions
        {
            get { return _conditions; }
            set { _conditions = value; }
        }

        /// <summary>
        /// This flag is not among the properties SetPropertiesFromAttestation copies into a review.
        /// </summary>
        private bool _disableDynamicScopeRecalculation = false;

        [XmlAttribute("disableDynamicScopeRecalculation")]
        public bool DisableDynamicScopeRecalculation
        {
            get { return _disableDynamicScopeRecalculation; }
            set { _disableDynamicScopeRecalculation = value; }
        }

        /// <summary>
        /// XmlIgnore keeps the nullable Guid out of the XML, because XmlSerializer cannot write a
        /// nullable value type as an attribute; MailConfigurationGuidString below carries the same
        /// value as a string attribute.
        /// </summary>
        private Guid? _mailConfiguration = null;

        [XmlIgnore]
        public Guid? MailConfiguration
        {
            get { return _mailConfiguration; }
            set { _mailConfiguration = value; }
        }

        [XmlAttribute("mailConfiguration")]
        public string MailConfigurationGuidString
        {
            get
            {
                // A missing value yields a null string, which makes XmlSerializer leave the
                // mailConfiguration attribute out entirely.
                if (!_mailConfiguration.HasValue)
                    return null;
                return _mailConfiguration.Value.ToString();
            }
            set
            {
                if (value == null)
                {
                    _mailConfiguration = null;
                }
                else
                {
                    // Parsed with the Guid string constructor, so a malformed or empty attribute
                    // value throws a FormatException and makes deserialization fail; an absent
                    // attribute never reaches this setter and leaves the field null.
                    _mailConfiguration = new Guid(value);
                }
            }
        }

        private String _webInterfaceUrl;
        [XmlAttribute("webInterfaceUrl")]
        public String WebInterfaceUrl
        {
            get { return _webInterfaceUrl; }
            set { _webInterfaceUrl = value; }
        }

        /// <summary>
        /// Get-only and created with the instance, so callers add to the collection rather than
        /// replace it; SetPropertiesFromAttestation reads it item by item.
        /// </summary>
        private readonly NotificationConfigurationCollection _notifications
            = new NotificationConfigurationCollection();

        public NotificationConfigurationCollection Notifications
        {
            get { return _notifications; }
        }

        private String _agreement = "";
        [XmlElement("Agreement")]
        public String Agreement
        {
            get { return _agreement; }
            set { _agreement = value; }
        }

        private Guid _originatorGuid;
        [XmlAttribute("originatorGuid")]
        public Guid OriginatorGuid
        {
            get { return _originatorGuid; }
            set { _originatorGuid = value; }
        }

        private AttestationReviewErrorState _errorState;
        [XmlElement("ErrorState")]
        public AttestationReviewErrorState ErrorState
        {
            get { return _errorState; }
            set { _errorState = value; }
        }

        /// <summary>
        /// The nested sections from here down start as new objects rather than null, so a freshly
        /// constructed instance has each of them; deserialization assigns new ones through the
        /// setters when the XML contains those elements.
        /// </summary>
        private AttestationVersion _version = new AttestationVersion();

        [XmlElement("Version")]
        public AttestationVersion Version
        {
            get { return _version; }
            set { _version = value; }
        }

        private AttestationTarget _target = new AttestationTarget();

        [XmlElement("Target")]
        public AttestationTarget Target
        {
            get { return _target; }
            set { _target = value; }
        }

        private AttestationReviewers _attestors = new AttestationReviewers();

        [XmlElement("Attestors")]
        public AttestationReviewers Attestors
        {
            get { return _attestors; }
            set { _attestors = value; }
        }

        private AttestationGroupScope _groupScope = new AttestationGroupScope();

        [XmlElement("GroupScope")]
        public AttestationGroupScope GroupScope
        {
            get { return _groupScope; }
            set { _groupScope = value; }
        }

        private AttestationRemediation _remediation = new AttestationRemediation();

        [XmlElement("Remediation")]
        public AttestationRemediation Remediation
        {
            get { return _remediation; }
            set { _remediation = value; }
        }

        private AttestationUICustomization _UICustomization = new AttestationUICustomization();

        [XmlElement("UICustomization")]
        public AttestationUICustomization UICustomization
        {
            get { return _UICustomization; }
            set { _UICustomization = value; }
        }

        public static void InitializeSpecifiedProperties(ref Attestation attestation)
        {
        }

        #endregion

        #region Serialization

        /// <summary>
        /// XML serializer for the class.
        /// </summary>
        static private XmlSerializer _serializer =
            new XmlSerializer(typeof(Attestation));

        /// <summary>
        /// Requires only a non-empty Guid and a Name other than the empty-string default; no other
        /// property, Schedule included, is checked.
        /// </summary>
        public bool IsValid()
        {
            if (_guid == Guid.Empty) return false;
            if (_name == String.Empty) return false;

            return true;
        }

        /// <summary>
        /// Serializes the current instance of the class to XML string.
        /// </summary>
        /// <returns>The string that contains serialized representation of the current instance.</returns>
        public string ToXml()
        {
            // Builds the XML in memory with indentation and without an XML declaration, so the
            // result is a bare element that can be stored or embedded as a fragment.
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings xws = new XmlWriterSettings();
            xws.Indent = true;
            xws.OmitXmlDeclaration = true;
            // The writer is disposed before sb is read, which flushes any buffered output; reading
            // the builder inside the using block could return incomplete XML.
            using (XmlWriter xw = XmlWriter.Create(sb, xws))
            {
                this.ToXml(xw);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Serializes the current instance of the class to XML and writes
        /// the XML to the specified destination.
        /// </summary>
        /// <param name="destination">
        /// An <see cref="XmlWriter"/> capable of writing XML contents.
        /// </param>
        public void ToXml(XmlWriter destination)
        {
            // Uses the shared static serializer; since the class has no XmlRoot, the root element
            // is named Attestation.
            _serializer.Serialize(destination, this);
        }

        /// <summary>
        /// Creates an instance of the <see cref="Attestation"/> class
        /// by deserializing an XML document acquired from the specified source.
        /// </summary>
        /// <param name="source">
        /// An <see cref="XmlReader"/> that acquires XML document, where the class instance
        /// comes from.
        /// </param>
        /// <returns>
        /// An <see cref="Attestation"/> instance generated from an XML.
        /// </returns>
        static public Attestation FromXml(XmlReader source)
        {
            // Deserialize returns object and is cast back here; a root element that does not match
            // the type makes Deserialize throw InvalidOperationException rather than return null.
            return (Attestation)_serializer.Deserialize(source);
        }

        /// <summary>
        /// Creates an instance of the <see cref="Attestation"/> class
        /// by deserializing an XML document acquired from the specified string.
        /// </summary>
        /// <param name="xml">
        /// String that contains XML document, where the class instance comes from.
        /// </param>
        /// <returns>
        /// An <see cref="Attestation"/> instance generated from an XML.
        /// </returns>
        static public Attestation FromXml(string xml)
        {
            // A null xml makes the StringReader constructor throw ArgumentNullException before any
            // parsing starts.
            using (StringReader sr = new StringReader(xml))
            using (XmlTextReader xtr = new XmlTextReader(sr))
            {
                // Clearing XmlResolver stops the reader from fetching external DTDs or entities
                // referenced in the document, so parsing uses only the given string.
                xtr.XmlResolver = null;
                return Attestation.FromXml(xtr);
            }
        }

        #endregion
    }
}
