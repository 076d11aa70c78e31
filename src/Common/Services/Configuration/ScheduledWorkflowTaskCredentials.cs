using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
  /// <summary>
  /// Maintains credentials of workflow scheduled task.
  /// </summary>
  public class ScheduledWorkflowTaskCredentials
  {
    // Indicates whether to override the server service account
    // with the account specified by the Account property.
    [XmlAttribute("isOverrideAccount")]
    public bool IsOverrideAccount;

    // The name of the Active Directory account under which the
    // workflow scheduled task is performed.
    [XmlElement("Account")]
    public string Account;
  }
}
