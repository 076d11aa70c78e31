/*
 * Holds a maximum task duration as separate hour and minute counts. They are serialized as XML
 * attributes and compared by value through ArsSchedule.Equals.
 */
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
  public class ArsMaxDuration
  {
    /// <summary>
    /// Leaves both counts at zero; XmlSerializer needs this parameterless constructor.
    /// </summary>
    public ArsMaxDuration()
    {
    }

    public ArsMaxDuration(int hours, int minutes)
    {
      Hours = hours;
      Minutes = minutes;
    }

    [XmlAttribute("hours")]
    public int Hours { get; set; }

    [XmlAttribute("minutes")]
    public int Minutes { get; set; }

    public override bool Equals(object obj)
    {
      ArsMaxDuration s = obj as ArsMaxDuration;
      if (s == null)
        return false;
      return (Hours == s.Hours && Minutes == s.Minutes);
    }

    public override int GetHashCode()
    {
      // Built from what Equals compares, so equal values give equal hash codes.
      return Hours * 60 + Minutes;
    }
  }

}
