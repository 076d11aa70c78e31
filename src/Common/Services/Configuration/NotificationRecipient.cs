using System.Collections.ObjectModel;
using System.Net.Mail;
using System.Xml.Serialization;
using ActiveRoles.Common.Services.Configuration;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services.Configuration
{
    /// <remarks/>
    [XmlInclude(typeof(GeneratedNotificationRecipient))]
    [XmlInclude(typeof(SmtpAddressNotificationRecipient))]
    [XmlInclude(typeof(ParticipantNotificationRecipient))]
    public abstract class NotificationRecipient
    {
        /// <summary>
        /// Gets/sets the mail address type.
        /// </summary>
        [XmlAttribute("mailAddressType")]
        public int MailAddressType { get; set; }

        /// <summary>
        /// Returns a deep copy of the NotificationRecipient instance
        /// </summary>
        public abstract NotificationRecipient Clone();
    }

    /// <remarks/>
    public class NotificationRecipientCollection : Collection<NotificationRecipient>
    {
        /// <remarks/>
        protected override void InsertItem(int index, NotificationRecipient item)
        {
            // Nulls are rejected here, so every stored recipient can be cloned without a null
            // check.
            ExceptionHelpers.ThrowIfNull(item, "item");
            base.InsertItem(index, item);
        }

        /// <remarks/>
        protected override void SetItem(int index, NotificationRecipient item)
        {
            ExceptionHelpers.ThrowIfNull(item, "item");
            base.SetItem(index, item);
        }
    }

    /// <summary>
    /// Defines an SMTP address to notify
    /// </summary>
    public class SmtpAddressNotificationRecipient : NotificationRecipient
    {
        private MailAddress _address;

        /// <summary>
        /// Gets/sets the Address
        /// </summary>
        [XmlIgnore]
        public MailAddress Address
        {
            get { return _address; }
            set { _address = value; }
        }

        /// <summary>
        /// Converts Address to XMLAddress
        /// </summary>
        public XmlMailAddress XmlAddress
        {
            // Serialization goes through the XmlMailAddress form because MailAddress itself is
            // ignored by the serializer.
            get { return ArsMailMessage.MailAddressToXmlMailAddress(_address); }
            set { _address = ArsMailMessage.XmlMailAddressToMailAddress(value); }
        }

        /// <summary>
        /// Returns a deep copy of the SmtpAddressNotificationRecipient instance
        /// </summary>
        public override NotificationRecipient Clone()
        {
            return new SmtpAddressNotificationRecipient()
                   {
                       MailAddressType = this.MailAddressType,
                       Address = ArsMailMessage.XmlMailAddressToMailAddress(this.XmlAddress)
                   };
        }
    }

    /// <summary>
    /// Defines a recipient involved in a workflow operation
    /// </summary>
    public class ParticipantNotificationRecipient : NotificationRecipient
    {
        private string _participantType;

        /// <summary>
        /// Gets/sets the participant type
        /// </summary>
        public virtual string ParticipantType
        {
            get { return _participantType; }
            set { _participantType = value; }
        }

        /// <summary>
        /// Returns a deep copy of the ParticipantNotificationRecipient instance
        /// </summary>
        public override NotificationRecipient Clone()
        {
            return new ParticipantNotificationRecipient()
                   {
                       MailAddressType = this.MailAddressType,
                       ParticipantType = this.ParticipantType
                   };
        }
    }

    /// <summary>
    /// Defines a recipient, who is populated based on the rule provided
    /// </summary>
    public class GeneratedNotificationRecipient : ParticipantNotificationRecipient
    {
        /// <summary>
        /// Gets/sets the rule
        /// </summary>
        public ArsToken[] Rule { get; set; }

        /// <summary>
        /// Gets/sets the participant type
        /// </summary>
        /// The participant type of the generated recipient is always "Generated"
        public override string ParticipantType
        {
            // The type is fixed, and the setter discards input so deserialization cannot change
            // it.
            get { return "Generated"; }
            set { }
        }

        /// <summary>
        /// Returns a deep copy of the GeneratedNotificationRecipient instance
        /// </summary>
        public override NotificationRecipient Clone()
        {
            var obj = new GeneratedNotificationRecipient();
            if (this.Rule != null)
            {
                obj.Rule = new ArsToken[this.Rule.Length];
                // Only the array itself is new; the ArsToken elements are shared with the original
                // rule.
                this.Rule.CopyTo(obj.Rule, 0);
            }

            obj.MailAddressType = this.MailAddressType;

            return obj;
        }
    }
}
