/*
 * Pairs a set of month flags with a day rule for monthly schedules. ArsSchedule.GetNextRunTime
 * tests each month against the flags with the bit 1 << (month - 1) and gets the day through Days.
 */
using System;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
  public class ArsMonthlySchedule
  {
    public ArsMonthlySchedule()
    {
      Days = new ArsMonthlyScheduleDays();
    }

    /// <summary>
    /// Builds a new Days object, so changing the copy's Days leaves the source unchanged.
    /// </summary>
    public ArsMonthlySchedule(ArsMonthlySchedule value)
    {
      MonthNumbers = value.MonthNumbers;
      Days = new ArsMonthlyScheduleDays(value.Days);
    }

    [XmlAttribute("monthNumbers")]
    public ArsMonthEnum MonthNumbers { get; set; }

    [XmlElement("Days")]
    public ArsMonthlyScheduleDays Days { get; set; }

    public override bool Equals(object obj)
    {
      ArsMonthlySchedule s = obj as ArsMonthlySchedule;
      if (s == null)
        return false;
      return (MonthNumbers == s.MonthNumbers && Days.Equals(s.Days));
    }

    public override int GetHashCode()
    {
      // Built from what Equals compares, so equal values give equal hash codes.
      return (int)MonthNumbers;
    }
  }

}
