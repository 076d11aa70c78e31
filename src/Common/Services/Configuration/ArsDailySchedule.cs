/*
 * Holds the day interval of a daily schedule as an XML attribute. ArsSchedule.GetNextRunTime
 * divides the elapsed whole days by EveryDays and returns null when EveryDays is zero or negative.
 */
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
  public class ArsDailySchedule
  {
    public ArsDailySchedule()
    {
      EveryDays = 1;
    }

    /// <summary>
    /// Copies the interval; value must not be null.
    /// </summary>
    public ArsDailySchedule(ArsDailySchedule value)
    {
      EveryDays = value.EveryDays;
    }

    [XmlAttribute("everyDayCount")]
    public int EveryDays { get; set; }

    public override bool Equals(object obj)
    {
      ArsDailySchedule s = obj as ArsDailySchedule;
      if (s == null)
        return false;
      return (this.EveryDays == s.EveryDays);
    }

    public override int GetHashCode()
    {
      // Built from what Equals compares, so equal values give equal hash codes.
      return EveryDays;
    }
  }

}
