/*
 * Holds one review run created from an attestation definition: the copied settings plus run state
 * such as Status, StartDate, EndDate and IsPending. SetPropertiesFromAttestation is the path from
 * an Attestation to a review; it copies most settings and works out the review window from an
 * explicit duration, from the attestation's schedule or from a 14-day fallback. IsActive combines
 * Status, compared against the AttestationReviewStatus constants, with IsPending. Serialization
 * mirrors Attestation, with one static XmlSerializer behind paired ToXml and FromXml methods and
 * the string forms wrapping the writer and reader forms.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml;
using System.Text;
using System.IO;

namespace ActiveRoles.Common.Services.Configuration
{
    [Obsolete]
    public class AttestationReview
    {
        #region Constructor

        public AttestationReview()
        {
        }

        #endregion

        #region Attestation itself

        #region Identity

        /// <summary>
        /// This review's own identity, distinct from ConfigurationGuid.
        /// SetPropertiesFromAttestation leaves it untouched, so it has to be assigned separately
        /// before IsValid can pass.
        /// </summary>
        private Guid _guid = Guid.Empty;
        [XmlAttribute("guid")]
        public Guid Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }

        /// <summary>
        /// Receives the source Attestation's Guid in SetPropertiesFromAttestation, which links the
        /// review back to its definition.
        /// </summary>
        private Guid _configurationGuid;
        [XmlAttribute("configurationGuid")]
        public Guid ConfigurationGuid
        {
            get { return _configurationGuid; }
            set { _configurationGuid = value; }
        }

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

        /// <summary>
        /// Unlike in Attestation, Description and Agreement start as null here, so a review that is
        /// never seeded from an attestation serializes without them.
        /// </summary>
        private String _description;
        [XmlAttribute("description")]
        public String Description
        {
            get { return _description; }
            set { _description = value; }
        }

        #endregion

        private int _type;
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

        /// <summary>
        /// A free-form string expected to hold an AttestationReviewStatus constant; IsActive
        /// compares it with Ongoing by exact, case-sensitive string equality.
        /// </summary>
        private String _status;
        [XmlAttribute("status")]
        public String Status
        {
            get { return _status; }
            set { _status = value; }
        }

        /// <summary>
        /// Not nullable, so an unset date holds DateTime.MinValue; every branch of
        /// SetPropertiesFromAttestation assigns both StartDate and EndDate.
        /// </summary>
        private DateTime _startDate;
        [XmlAttribute("startDate")]
        public DateTime StartDate
        {
            get { return _startDate; }
            set { _startDate = value; }
        }

        private DateTime _endDate;
        [XmlAttribute("endDate")]
        public DateTime EndDate
        {
            get { return _endDate; }
            set { _endDate = value; }
        }

        /// <summary>
        /// The defaults match Attestation's, but SetPropertiesFromAttestation overwrites all three
        /// flags from the source.
        /// </summary>
        private bool _certifyByPrimaryOwner = true;
        [XmlAttribute("certifyByPrimaryOwner")]
        public Boolean CertifyByPrimaryOwner
        {
            get { return _certifyByPrimaryOwner; }
            set { _certifyByPrimaryOwner = value; }
        }

        private bool _certifyBySecondaryOwners;
        [XmlAttribute("certifyBySecondaryOwners")]
        public Boolean CertifyBySecondaryOwners
        {
            get { return _certifyBySecondaryOwners; }
            set { _certifyBySecondaryOwners = value; }
        }

        private bool _isAutomaticDeprovisioningEnabled;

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
        /// The same pair as in Attestation: the nullable Guid is ignored by the serializer, and
        /// only MailConfigurationGuidString reaches the XML.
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
                    // A malformed or empty string throws a FormatException here and makes
                    // deserialization fail.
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
        /// Get-only, so SetPropertiesFromAttestation adds the source's notifications to this
        /// collection rather than replacing it.
        /// </summary>
        private readonly NotificationConfigurationCollection _notifications
            = new NotificationConfigurationCollection();

        public NotificationConfigurationCollection Notifications
        {
            get { return _notifications; }
        }

        private String _agreement;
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

        /// <summary>
        /// Independent of Status: a review can be Ongoing and pending at once, and IsActive treats
        /// that as inactive.
        /// </summary>
        private bool _isPending;

        [XmlAttribute("isPending")]
        public bool IsPending
        {
            get { return this._isPending; }
            set { this._isPending = value; }
        }

        /// <summary>
        /// Example: Status "Ongoing" with IsPending false gives true, while Status "Ongoing" with
        /// IsPending true, or Status "Finished", gives false.
        /// </summary>
        public bool IsActive()
        {
            return Status == AttestationReviewStatus.Ongoing && !IsPending;
        }

        /// <summary>
        /// The same rule as Attestation.IsValid: a non-empty Guid and a Name other than the
        /// empty-string default.
        /// </summary>
        public bool IsValid()
        {
            if (_guid == Guid.Empty) return false;
            if (_name == String.Empty) return false;

            return true;
        }

        /// <summary>
        /// dueTime is used only when duration is not positive, and then only as the argument passed
        /// to the schedule's GetPreviousRunTime.
        /// </summary>
        public void SetPropertiesFromAttestation(Attestation attestation, TimeSpan duration, DateTime? dueTime)
        {
            if (attestation == null)
                throw new ArgumentNullException("attestation");

            // Name is set first, so if its setter throws for the source's name, no other property
            // of this review has been changed yet.
            Name = attestation.Name;
            ConfigurationGuid = attestation.Guid;
            Description = attestation.Description;
            // Conditions and Supervisors are arrays assigned by reference, so the review and the
            // attestation share the same array objects.
            Conditions = attestation.Conditions;
            MailConfiguration = attestation.MailConfiguration;
            Supervisors = attestation.Supervisors;
            WebInterfaceUrl = attestation.WebInterfaceUrl;
            Agreement = attestation.Agreement;
            OriginatorGuid = attestation.OriginatorGuid;
            CertifyByPrimaryOwner = attestation.CertifyByPrimaryOwner;
            CertifyBySecondaryOwners = attestation.CertifyBySecondaryOwners;
            IsAutomaticDeprovisioningEnabled = attestation.IsAutomaticDeprovisioningEnabled;
            // Example: a duration of 7 days gives StartDate = now in UTC and EndDate 7 days later;
            // a zero or negative duration falls through to the schedule.
            if (duration > new TimeSpan(0))
            {
                StartDate = DateTime.UtcNow;
                EndDate = StartDate + duration;
            }
            else
            {
                DateTime? previousRunTime = null;
                // Without a schedule, previousRunTime stays null, which routes to the fallback
                // branch below.
                if (attestation.Schedule != null)
                {
                    previousRunTime = attestation.Schedule.GetPreviousRunTime(dueTime);
                }
                if (previousRunTime.HasValue)
                {
                    StartDate = previousRunTime.Value;
                    // Schedule is non-null here, because previousRunTime can only have a value
                    // after the schedule branch above has run.
                    EndDate = StartDate + attestation.Schedule.Duration;
                }
                else
                {
                    System.Diagnostics.Trace.TraceInformation(
                        "[AttestationReview.SetPropertiesFromAttestation]: PreviousRunTime is null");
                    // Example: a zero duration and no schedule give StartDate = now in UTC and
                    // EndDate 14 days later; with a schedule that returned no previous run time,
                    // the schedule's Duration is used instead.
                    TimeSpan combinedDuration = (attestation.Schedule != null) ? attestation.Schedule.Duration : new TimeSpan(14, 0, 0, 0);
                    StartDate = DateTime.UtcNow;
                    EndDate = StartDate + combinedDuration;
                }
            }
            // Each source notification is added to the existing collection, since Notifications
            // has no setter.
            foreach (NotificationConfiguration notification in attestation.Notifications)
                Notifications.Add(notification);
            UseCase = attestation.UseCase;
            // Version, Target, GroupScope, Remediation and UICustomization are assigned as they
            // are; GroupScope and Remediation are classes, so the review shares those objects with
            // the attestation.
            Version = attestation.Version;
            Target = attestation.Target;
            // Unlike the neighbouring sections, Attestors is rebuilt through the
            // AttestationReviewers constructor from the source instead of being assigned directly.
            Attestors = new AttestationReviewers(attestation.Attestors);
            GroupScope = attestation.GroupScope;
            Remediation = attestation.Remediation;
            UICustomization = attestation.UICustomization;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// XML serializer for the class.
        /// </summary>
        static private XmlSerializer _serializer =
            new XmlSerializer(typeof(AttestationReview));

        /// <summary>
        /// Serializes the current instance of the class to XML string.
        /// </summary>
        /// <returns>The string that contains serialized representation of the current instance.</returns>
        public string ToXml()
        {
            // Indented output without an XML declaration, built in memory.
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings xws = new XmlWriterSettings();
            xws.Indent = true;
            xws.OmitXmlDeclaration = true;
            // The writer is disposed before the builder is read, so buffered output is flushed
            // into sb.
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
        /// An <see cref="XmlWriter"/> capable of writing XML content.
        /// </param>
        public void ToXml(XmlWriter destination)
        {
            _serializer.Serialize(destination, this);
        }

        /// <summary>
        /// Creates an instance of the <see cref="AttestationReview"/> class
        /// by deserializing an XML document acquired from the specified source.
        /// </summary>
        /// <param name="source">
        /// An <see cref="XmlReader"/> that acquires XML document, where the class instance
        /// comes from.
        /// </param>
        /// <returns>
        /// An <see cref="AttestationReview"/> instance generated from an XML.
        /// </returns>
        static public AttestationReview FromXml(XmlReader source)
        {
            return (AttestationReview)_serializer.Deserialize(source);
        }

        /// <summary>
        /// Creates an instance of the <see cref="AttestationReview"/> class
        /// by deserializing an XML document acquired from the specified string.
        /// </summary>
        /// <param name="xml">
        /// String that contains XML document, where the class instance comes from.
        /// </param>
        /// <returns>
        /// An <see cref="AttestationReview"/> instance generated from an XML.
        /// </returns>
        static public AttestationReview FromXml(string xml)
        {
            // A null xml makes the StringReader constructor throw ArgumentNullException.
            using (StringReader sr = new StringReader(xml))
            using (XmlTextReader xtr = new XmlTextReader(sr))
            {
                // Clearing XmlResolver keeps the reader from fetching external DTDs or entities
                // named in the document.
                xtr.XmlResolver = null;
                return AttestationReview.FromXml(xtr);
            }
        }

        #endregion
    }
}
