/*
 * Holds a week interval and a set of weekday flags for weekly schedules.
 * ArsSchedule.GetNextRunTime counts whole weeks from the start date, converts each candidate date
 * with FromDayOfWeek and keeps it when its flag is set in WeekDays.
 */
using System;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
  public class ArsWeeklySchedule
  {
    public ArsWeeklySchedule()
    {
      EveryWeeks = 1;
      WeekDays = ArsWeekDayEnum.All;
    }

    public ArsWeeklySchedule(ArsWeeklySchedule value)
    {
      EveryWeeks = value.EveryWeeks;
      WeekDays = value.WeekDays;
    }

    [XmlAttribute("everyWeekCount")]
    public int EveryWeeks { get; set; }

    [XmlAttribute("weekDays")]
    public ArsWeekDayEnum WeekDays { get; set; }

    public override bool Equals(object obj)
    {
      ArsWeeklySchedule s = obj as ArsWeeklySchedule;
      if (s == null)
        return false;
      return (this.EveryWeeks == s.EveryWeeks && this.WeekDays == s.WeekDays);
    }

    public override int GetHashCode()
    {
      // Built from what Equals compares, so equal values give equal hash codes.
      return EveryWeeks ^ (int)WeekDays;
    }

    /// <summary>
    /// Maps a DayOfWeek to its flag so a day can be tested with (flag &amp; WeekDays) == flag.
    /// </summary>
    public static ArsWeekDayEnum FromDayOfWeek(DayOfWeek dayOfWeek)
    {
      switch (dayOfWeek)
      {
        case DayOfWeek.Monday:
          return ArsWeekDayEnum.Monday;
        case DayOfWeek.Tuesday:
          return ArsWeekDayEnum.Tuesday;
        case DayOfWeek.Wednesday:
          return ArsWeekDayEnum.Wednesday;
        case DayOfWeek.Thursday:
          return ArsWeekDayEnum.Thursday;
        case DayOfWeek.Friday:
          return ArsWeekDayEnum.Friday;
        case DayOfWeek.Saturday:
          return ArsWeekDayEnum.Saturday;
        case DayOfWeek.Sunday:
          return ArsWeekDayEnum.Sunday;
        // Reached only for an integer cast to DayOfWeek outside its seven defined values.
        default:
          return ArsWeekDayEnum.Undefined;
      }
    }
  }

}
