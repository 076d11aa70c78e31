using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
    /// <summary>
    /// A notification: the event that sends it, its recipients, when it goes out and the mail
    /// template it renders.
    /// </summary>
    [XmlRoot("NotificationConfiguration", Namespace = XmlNamespaces.ARS)]
    public class NotificationConfiguration
    {
        private readonly NotificationRecipientCollection _recipients = new NotificationRecipientCollection();

        [XmlAttribute("event")]
        public string Event { get; set; }

        [XmlAttribute("modes")]
        public NotificationModes Modes { get; set; }

        // Each kind is named here: Mono does not write or read xsi:type items below a root in a
        // namespace, as ActivityNotificationConfiguration is.
        [XmlArray("Recipients")]
        [XmlArrayItem(typeof(SmtpAddressNotificationRecipient))]
        [XmlArrayItem(typeof(ParticipantNotificationRecipient))]
        [XmlArrayItem(typeof(GeneratedNotificationRecipient))]
        public NotificationRecipientCollection Recipients
        {
            get { return _recipients; }
        }

        [XmlElement("Schedule")]
        public NotificationSchedule Schedule { get; set; }

        [XmlElement("MessageTemplate")]
        public NotificationMessageTemplate MessageTemplate { get; set; }

        /// <summary>
        /// A deep copy: recipients, schedule and template are copied too.
        /// </summary>
        public NotificationConfiguration Clone()
        {
            NotificationConfiguration obj = new NotificationConfiguration();
            obj.Event = Event;
            obj.Modes = Modes;
            foreach (NotificationRecipient recipient in _recipients)
                obj._recipients.Add(recipient.Clone());
            obj.Schedule = Schedule == null ? null : Schedule.Clone();
            obj.MessageTemplate = MessageTemplate == null ? null : new NotificationMessageTemplate { AspxCode = MessageTemplate.AspxCode };
            return obj;
        }
    }

    /// <remarks/>
    public class NotificationConfigurationCollection : Collection<NotificationConfiguration>
    {
    }

    /// <summary>
    /// The mail template: the .aspx source of the message.
    /// </summary>
    public class NotificationMessageTemplate
    {
        [XmlElement("AspxCode")]
        public string AspxCode { get; set; }
    }

    /// <summary>
    /// A notification template text and its id.
    /// </summary>
    public class NotificationTemplateInfo
    {
        public NotificationTemplateInfo(string templateId, string value)
        {
            TemplateId = templateId;
            Value = value;
        }

        public string TemplateId { get; private set; }

        public string Value { get; private set; }
    }
}
