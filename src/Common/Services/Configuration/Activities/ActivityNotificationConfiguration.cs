using System;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration.Activities
{
  /// <summary>
  /// Defines functions for working with collections of NotificationConfiguration objects.
  /// </summary>
  [XmlRoot("ActivityNotification", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
  public class ActivityNotificationConfiguration
  {
    /// <summary>Contains the notification configurations.</summary>
    [XmlArrayItem("Configuration")]
    [XmlArray("NotificationConfigurations")]
    public NotificationConfigurationCollection Notifications = new NotificationConfigurationCollection();

    /// <summary>Uniquely identifies an email configuration that is used here.</summary>
    [XmlIgnore]
    public Guid? MailConfiguration = null;

    /// <summary>This member is used by the XmlSerializer class for storing <see cref="MailConfiguration"/>.</summary>
    [XmlAttribute("mailConfiguration")]
    public string MailConfigurationGuidString
    {
      // Output uses the Guid's default "D" format. Setting null clears the value; any other string
      // that cannot be parsed as a Guid throws a FormatException during deserialization.
      get { return MailConfiguration == null ? null : MailConfiguration.Value.ToString(); }
      set
      {
        MailConfiguration = null;
        if (value != null)
          MailConfiguration = new Guid(value);
      }
    }

    [XmlAttribute("webInterfaceUrl")]
    public string WebInterfaceUrl { get; set; }

    public ActivityNotificationConfiguration()
    {

    }

    /// <summary>
    /// Copy constructor for the "deep" copy semantics.
    /// </summary>
    public ActivityNotificationConfiguration(ActivityNotificationConfiguration obj)
    {
      // Each notification is cloned so the copy shares no configuration with the source; the mail
      // GUID is passed through its string form and parsed back.
      if (obj == null)
        throw new ArgumentNullException("obj");

      foreach (NotificationConfiguration current in obj.Notifications)
        this.Notifications.Add(current.Clone());

      this.MailConfigurationGuidString = obj.MailConfigurationGuidString;
      this.WebInterfaceUrl = obj.WebInterfaceUrl;
    }
  }

}
