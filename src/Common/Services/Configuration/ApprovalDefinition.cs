/*
 * Holds the settings of one approval activity: identity, name, description, RFI review definition,
 * escalation levels, mail configuration reference, web interface address and notifications. It
 * also converts those settings to and from XML. Conversion always goes through an
 * XmlApprovalDefinition. ToXmlObject copies the fields into one, and a single shared XmlSerializer
 * writes it out. Reading reverses the path: the serializer produces an XmlApprovalDefinition, and
 * FromXmlObject builds a new definition from it through the public setters, so the setters' checks
 * apply to loaded data. Escalation levels and the RFI definition pass through Clone in both
 * directions.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using ActiveRoles.Common.Services.Configuration.Activities;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services.Configuration
{
    public class ApprovalDefinition : Activities.ActivityDefinition
    {
        /// <summary>
        /// Each new instance starts with a fresh random GUID, so a definition is valid by identity
        /// even before anything is assigned.
        /// </summary>
        private Guid _guid = Guid.NewGuid();
        public Guid Guid
        {
            get { return _guid; }
            set
            {
                // An empty GUID is refused here, so FromXmlObject throws for XML whose guid is
                // missing or all zeros.
                if ( value == Guid.Empty )
                    throw new ArgumentException( "Guid" );

                _guid = value;
            }
        }

        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                // A null or empty value is ignored and the earlier name is kept. A definition
                // whose name was never set keeps a null name and fails IsValid.
                if ( string.IsNullOrEmpty( value ) )
                    return;

                ExceptionHelpers.ThrowIfNullOrEmpty( value );

                _name = value;
            }
        }

        private string _description = string.Empty;
        public string Description
        {
            get
            {
                return _description;
            }

            set
            {
                ExceptionHelpers.ThrowIfNull( value );
                _description = value;
            }
        }

        private RFIReviewDefinition _rfiDefinition;

        public RFIReviewDefinition RFIDefinition
        {
            get
            {
                // The getter creates the RFI definition on first read, so it never returns null.
                // Assigning null only makes the next read create a new default one.
                if ( _rfiDefinition == null )
                    _rfiDefinition = new RFIReviewDefinition();

                return _rfiDefinition;
            }

            set
            {
                _rfiDefinition = value;
            }
        }

        private readonly EscalationLevelDefinitionCollection _escalationLevels =
            new EscalationLevelDefinitionCollection();

        /// <summary>
        /// There is no setter, so callers and FromXmlObject fill this collection in place rather
        /// than replacing it.
        /// </summary>
        public EscalationLevelDefinitionCollection EscalationLevels
        {
            get
            {
                return _escalationLevels;
            }
        }

        /// <summary>
        /// A null value means no mail configuration is selected.
        /// </summary>
        public Guid? MailConfiguration = null;

        public string MailConfigurationGuidString
        {
            get
            {
                return MailConfiguration == null ? null : MailConfiguration.Value.ToString();
            }

            set
            {
                // A non-null string is parsed by the Guid constructor, which throws
                // FormatException for text that is not a GUID.
                if ( value == null )
                    MailConfiguration = null;
                else
                    MailConfiguration = new Guid( value );
            }
        }

        public string WebInterfaceUrl;

        private NotificationConfigurationCollection _notifications = new NotificationConfigurationCollection();
        public NotificationConfigurationCollection Notifications
        {
            get
            {
                return _notifications;
            }

            set
            {
                _notifications = value;
            }
        }

        /// <summary>
        /// Returns false when the GUID is empty or the name is null or empty, and true otherwise.
        /// </summary>
        public bool IsValid()
        {
            if ( _guid == Guid.Empty )
                return false;

            // A name that was never set is null.
            if ( string.IsNullOrEmpty( _name ) )
                return false;

            return true;
        }

        public override string ToXml()
        {
            StringBuilder result = new StringBuilder();
            // The writer uses default XmlWriterSettings, so the output includes an XML declaration
            // and no indentation.
            using ( XmlWriter xmlWriter = XmlWriter.Create( result ) )
            {
                serializer.Serialize( xmlWriter, ToXmlObject() );
            }

            return result.ToString();
        }

        public void ToXml( XmlWriter destination )
        {
            serializer.Serialize( destination, ToXmlObject() );
        }

        public static ApprovalDefinition FromXml( XmlReader source )
        {
            XmlApprovalDefinition obj = ( XmlApprovalDefinition ) serializer.Deserialize( source );
            return FromXmlObject( obj );
        }

        public static ApprovalDefinition FromXml( string xml )
        {
            using ( System.IO.StringReader stringReader = new System.IO.StringReader( xml ) )
            using ( XmlTextReader xmlReader = new XmlTextReader( stringReader ) )
            {
                // Clearing the resolver stops the reader from fetching external DTDs or entities
                // named in the input.
                xmlReader.XmlResolver = null;
                return FromXml( xmlReader );
            }
        }

        /// <summary>
        /// Creates a data structure that is used for serialization of the approval workflow
        /// configuration into XML.
        /// </summary>
        /// <returns>
        /// XmlApprovalDefinition object that corresponds to the current workflow configuration.
        /// </returns>
        public XmlApprovalDefinition ToXmlObject()
        {
            XmlApprovalDefinition obj = new XmlApprovalDefinition();

            // Every exported object is stamped with this fixed version string, whatever the source
            // version was.
            obj.Version = "7.0.0";
            obj.Guid = Guid;
            obj.Name = Name;
            obj.Description = Description;

            // Because the RFIDefinition getter creates a value on demand, this test always passes
            // and a clone is always exported.
            if ( RFIDefinition != null )
                obj.RFIDefinition = RFIDefinition.Clone();

            obj.EscalationLevels = new EscalationLevelDefinitionCollection();

            foreach ( EscalationLevelDefinition levelDef in EscalationLevels )
            {
                obj.EscalationLevels.Add( levelDef.Clone() );
            }

            obj.MailConfigurationGuidString =
                MailConfiguration == null ? null : MailConfiguration.Value.ToString();

            obj.WebInterfaceUrl = WebInterfaceUrl;

            obj.Notifications = new NotificationConfigurationCollection();

            // Notifications are added as they are, without Clone, unlike escalation levels on
            // export and notifications on import.
            foreach ( NotificationConfiguration notification in Notifications )
            {
                obj.Notifications.Add( notification );
            }

            return obj;
        }

        /// <summary>
        /// Creates a new ApprovalDefinition configuration object from the specified
        /// XmlApprovalDefinition object.
        /// </summary>
        public static ApprovalDefinition FromXmlObject( XmlApprovalDefinition xmlObj )
        {
            if ( xmlObj == null )
                throw new ArgumentNullException( "xmlObj" );

            ApprovalDefinition result = new ApprovalDefinition();

            // Guid is assigned before the other fields, so an empty GUID throws before any further
            // work is done.
            result.Guid = xmlObj.Guid;
            result.Name = xmlObj.Name;
            result.Description = xmlObj.Description;

            if ( xmlObj.RFIDefinition != null )
                result.RFIDefinition = xmlObj.RFIDefinition.Clone();

            if ( xmlObj.EscalationLevels != null )
            {
                foreach ( EscalationLevelDefinition levelDef in xmlObj.EscalationLevels )
                {
                    result.EscalationLevels.Add( levelDef.Clone() );
                }
            }

            // Both null and empty strings leave MailConfiguration null. Any other text must parse
            // as a GUID or the import throws.
            if ( !string.IsNullOrEmpty( xmlObj.MailConfigurationGuidString ) )
                result.MailConfiguration = new Guid( xmlObj.MailConfigurationGuidString );

            result.WebInterfaceUrl = xmlObj.WebInterfaceUrl;

            // A missing Notifications element leaves the new definition with its empty default
            // collection.
            if ( xmlObj.Notifications != null )
            {
                foreach ( NotificationConfiguration notification in xmlObj.Notifications )
                {
                    result.Notifications.Add( notification.Clone() );
                }

            }

            return result;
        }

        /// <summary>
        /// The serializer is built once per type and shared by all ToXml and FromXml calls.
        /// </summary>
        private static XmlSerializer serializer =
            new XmlSerializer( typeof( XmlApprovalDefinition ) );
    }
}
