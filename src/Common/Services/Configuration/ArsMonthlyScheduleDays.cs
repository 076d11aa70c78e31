/*
 * Describes the day of a month that a monthly schedule runs on. Type selects either a fixed
 * DayNumber or the WeekDay in the position given by WeekDayInMonth.
 */
using System;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
  public class ArsMonthlyScheduleDays
  {
    /// <summary>
    /// Defaults to the fixed first day of the month; WeekDay keeps DayOfWeek's zero value, Sunday.
    /// </summary>
    public ArsMonthlyScheduleDays()
    {
      Type = ArsMonthDayType.Number;
      DayNumber = 1;
      WeekDayInMonth = ArsMonthWeekNumberEnum.First;
    }

    public ArsMonthlyScheduleDays(ArsMonthlyScheduleDays value)
    {
      Type = value.Type;
      DayNumber = value.DayNumber;
      WeekDay = value.WeekDay;
      WeekDayInMonth = value.WeekDayInMonth;
    }

    [XmlAttribute("type")]
    public ArsMonthDayType Type { get; set; }

    [XmlAttribute("dayNumber")]
    public int DayNumber { get; set; }

    [XmlAttribute("weekDay")]
    public DayOfWeek WeekDay { get; set; }

    [XmlAttribute("weekDayInMonth")]
    public ArsMonthWeekNumberEnum WeekDayInMonth { get; set; }

    /// <summary>
    /// Compares only the fields that this instance's Type uses and ignores the other object's Type.
    /// For example, a Number instance with DayNumber 5 equals any instance with DayNumber 5. An
    /// Undefined Type matches any non-null object, and any other Type value matches none.
    /// </summary>
    public override bool Equals(object obj)
    {
      ArsMonthlyScheduleDays s = obj as ArsMonthlyScheduleDays;
      if (s == null)
        return false;

      switch (this.Type)
      {
        case ArsMonthDayType.Number:
          return (this.DayNumber == s.DayNumber);
        case ArsMonthDayType.WeekDay:
          return (this.WeekDay == s.WeekDay && this.WeekDayInMonth == s.WeekDayInMonth);
        case ArsMonthDayType.Undefined:
          return true;
        default:
          return false;
      }
    }

    public override int GetHashCode()
    {
      // Suppresses the code analysis warning; does not affect serializing
      return base.GetHashCode();
    }

    /// <summary>
    /// Unlike Equals, compares all four fields whatever Type is set; both arguments must be
    /// non-null.
    /// </summary>
    public static bool IsEqual(ArsMonthlyScheduleDays obj1,
      ArsMonthlyScheduleDays obj2)
    {
      return (
        obj1.Type == obj2.Type &&
        obj1.DayNumber == obj2.DayNumber &&
        obj1.WeekDay == obj2.WeekDay &&
        obj1.WeekDayInMonth == obj2.WeekDayInMonth
      );
    }
  }

}
