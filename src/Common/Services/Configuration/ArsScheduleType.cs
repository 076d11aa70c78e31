using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
  /// <summary>
  /// Specifies the workflow schedule type.
  /// </summary>
  public class ArsScheduleType
  {
    /// <summary>
    /// Represents the "undefined" schedule type.
    /// In this mode the ArsScheduleType instance is empty.
    /// This indicates an error if the instance is applied to a schedule.
    /// </summary>
    public const string Undefined = "Undefined";

    /// <summary>
    /// Represents the "one-time" schedule type.
    /// </summary>
    public const string OneTime = "OneTime";

    /// <summary>
    /// Represents the "monthly" schedule type.
    /// </summary>
    public const string Monthly = "Monthly";

    /// <summary>
    /// Represents the "weekly" schedule type.
    /// </summary>
    public const string Weekly = "Weekly";

    /// <summary>
    /// Represents the "daily" schedule type.
    /// </summary>
    public const string Daily = "Daily";

    /// <summary>
    /// Represents the "hourly" schedule type.
    /// </summary>
    public const string Hourly = "Hourly";

    /// <summary>
    /// Represents the "on service start" schedule type.
    /// </summary>
    public const string OnServiceStart = "OnServiceStart";
  }
}
