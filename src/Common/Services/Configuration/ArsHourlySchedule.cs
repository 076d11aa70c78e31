/*
 * Holds the hour and minute parts of an hourly schedule's repeat interval.
 * ArsSchedule.GetNextRunTime builds one TimeSpan from both parts and rejects either part being
 * negative or both being zero.
 */
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
  public class ArsHourlySchedule
  {
    [XmlAttribute("everyHourCount")]
    public int EveryHours { get; set; }

    [XmlAttribute("everyMinuteCount")]
    public int EveryMinutes { get; set; }

    /// <summary>
    /// Defaults to one hour and zero minutes, which gives a 60-minute interval.
    /// </summary>
    public ArsHourlySchedule()
    {
      EveryHours = 1;
      EveryMinutes = 0;
    }

    public ArsHourlySchedule(ArsHourlySchedule value)
    {
      EveryHours = value.EveryHours;
      EveryMinutes = value.EveryMinutes;
    }

    public override bool Equals(object obj)
    {
      ArsHourlySchedule hourlySchedule = obj as ArsHourlySchedule;
      if (hourlySchedule == null)
        return false;
      return (EveryHours == hourlySchedule.EveryHours &&
              EveryMinutes == hourlySchedule.EveryMinutes);
    }

    public override int GetHashCode()
    {
      // Built from what Equals compares, so equal values give equal hash codes.
      return EveryHours * 60 + EveryMinutes;
    }
  }

}
