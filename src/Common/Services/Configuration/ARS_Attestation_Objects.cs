/*
 * Defines XML-serializable attestation settings and results: review summaries, reviewer flags,
 * target and display options, protocol version, and a schedule that computes run times. The two
 * top-level documents, AttestationReviewDynamicInfo and AttestationReviewsSummary, each keep one
 * static XmlSerializer. Each offers matching ToXml and FromXml pairs, and the string overloads
 * wrap the XmlWriter and XmlReader overloads. AttestationSchedule keeps local start times in UTC
 * and works out NextRunTime and GetPreviousRunTime from its type, start hour and minute, a day
 * rule and a set of months, with help from ArsSchedule. The remaining classes hold data whose XML
 * shape is set by their Xml attributes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using ActiveRoles.Requests;

namespace ActiveRoles.Common.Services.Configuration
{
  #region AttestationReviewDynamicInfo

  /// <summary>
  /// Root element name and namespace are fixed here, and FromXml accepts only documents whose root
  /// matches both.
  /// </summary>
  [XmlRoot("AttestationReviewDynamicInfo", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
  [Obsolete]
  public class AttestationReviewDynamicInfo
  {
    /// <summary>
    /// Built once and used by every instance for both serialization and deserialization, because
    /// constructing an XmlSerializer for a type is costly.
    /// </summary>
    private static XmlSerializer _serializer = new XmlSerializer(
      typeof(AttestationReviewDynamicInfo));

    private AttestationReviewGroupInfo _groupInfo;

    [XmlElement("GroupInfo")]
    public AttestationReviewGroupInfo GroupInfo
    {
      get { return _groupInfo; }
      set { _groupInfo = value; }
    }

    public string ToXml()
    {
      // Produces an indented fragment with no XML declaration, so the result is a bare element
      // that can be embedded or stored.
      StringBuilder sb = new StringBuilder();

      XmlWriterSettings settings = new XmlWriterSettings();
      settings.Indent = true;
      settings.OmitXmlDeclaration = true;

      // The writer is disposed before the builder is read, which flushes its buffered output into
      // sb; reading inside the using block could return partial XML.
      using (XmlWriter xw = XmlWriter.Create(sb, settings))
      {
        ToXml(xw);
      }

      return sb.ToString();
    }

    public void ToXml(XmlWriter destination)
    {
        _serializer.Serialize(destination, this);
    }

    /// <summary>
    /// Casts the deserialized root; the reader must be at or before an AttestationReviewDynamicInfo
    /// element in the namespace above.
    /// </summary>
    public static AttestationReviewDynamicInfo FromXml(XmlReader source)
    {
        return (AttestationReviewDynamicInfo)_serializer.Deserialize(source);
    }

    public static AttestationReviewDynamicInfo FromXml(string xml)
    {
      using (StringReader reader = new StringReader(xml))
      {
        using (XmlTextReader tr = new XmlTextReader(reader))
        {
          // Clearing the resolver stops the reader from fetching external DTDs or entities named
          // in the input string.
          tr.XmlResolver = null;
          return FromXml(tr);
        }
      }
    }
  }
  #endregion

  #region AttestationReviewers

  [Obsolete]
  public class AttestationReviewers
  {
    public AttestationReviewers()
    {

    }

    /// <summary>
    /// Copy constructor; a null argument leaves the default flag values in place, because Init
    /// returns early.
    /// </summary>
    public AttestationReviewers(AttestationReviewers reviewers)
    {
      Init(reviewers);
    }

    /// <summary>
    /// Copies the four flags onto this instance; with a null source nothing changes.
    /// </summary>
    public void Init(AttestationReviewers source)
    {
      if (source == null)
        return;

      Manager = source.Manager;
      ManagedBy = source.ManagedBy;
      SecondaryOwners = source.SecondaryOwners;
      Self = source.Self;
    }

    /// <summary>
    /// Compares the four flags one by one; both arguments are dereferenced, so neither may be null.
    /// </summary>
    public static bool Equals(AttestationReviewers first, AttestationReviewers second)
    {
      return (first.Manager == second.Manager && first.ManagedBy == second.ManagedBy && first.SecondaryOwners == second.SecondaryOwners && first.Self == second.Self);
    }

    [XmlAttribute("secondaryOwners")]
    public bool SecondaryOwners;

    [XmlAttribute("self")]
    public bool Self;

    /// <summary>
    /// Manager and ManagedBy default to true and the other two flags to false, so a new instance,
    /// or one deserialized without these attributes, reviews by manager and managed-by.
    /// </summary>
    [XmlAttribute("manager")]
    public bool Manager = true;

    [XmlAttribute("managedBy")]
    public bool ManagedBy = true;

  }
  #endregion

  #region AttestationReviewGroupInfo

  /// <summary>
  /// Counters, times and identifiers for one attestation run; all are XML attributes except
  /// Supervisors, which becomes a Supervisors element with Supervisor children.
  /// </summary>
  [Obsolete]
  public class AttestationReviewGroupInfo
  {
    private int _reviewedGroupCount;
    private int _notReviewedGroupCount;
    private int _noOwnerGroupCount;
    /// <summary>
    /// Start and stop times are kept as raw strings; nothing here parses or checks their format.
    /// </summary>
    private string _startTime;
    private string _stopTime;
    private string _name;

    [XmlAttribute("reviewedGroupCount")]
    public int ReviewedGroupCount
    {
      get
      {
        return _reviewedGroupCount;
      }
      set
      {
        _reviewedGroupCount = value;
      }
    }

    [XmlAttribute("notReviewedGroupCount")]
    public int NotReviewedGroupCount
    {
      get
      {
        return _notReviewedGroupCount;
      }
      set
      {
        _notReviewedGroupCount = value;
      }
    }

    [XmlAttribute("noOwnerGroupCount")]
    public int NoOwnerGroupCount
    {
      get
      {
        return _noOwnerGroupCount;
      }
      set
      {
        _noOwnerGroupCount = value;
      }
    }

    [XmlAttribute("startTime")]
    public string StartTime
    {
      get
      {
        return _startTime;
      }
      set
      {
        _startTime = value;
      }
    }

    [XmlAttribute("stopTime")]
    public string StopTime
    {
      get
      {
        return _stopTime;
      }
      set
      {
        _stopTime = value;
      }
    }

    [XmlAttribute("name")]
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        _name = value;
      }
    }

    /// <summary>
    /// CategoryEnum, UseCaseEnum and AttestorsTypesEnum are stored as plain integers, and the
    /// attribute names keep exactly this casing in the XML.
    /// </summary>
    [XmlAttribute("CategoryEnum")]
    public int CategoryEnum { get; set; }

    [XmlAttribute("ObjectClass")]
    public string ObjectClass { get; set; }

    [XmlAttribute("useCaseEnum")]
    public int UseCaseEnum { get; set; }

    [XmlAttribute("AttestorsTypesEnum")]
    public int AttestorsTypesEnum { get; set; }

    [XmlArray("Supervisors")]
    [XmlArrayItem("Supervisor")]
    public ObjectInformation[] Supervisors;

  }
  #endregion

  #region AttestationReviewsSummary

  /// <summary>
  /// Second top-level document: a list of reviews, each pairing review settings with members. It
  /// uses the same static-serializer and ToXml/FromXml pattern as AttestationReviewDynamicInfo.
  /// </summary>
  [Obsolete]
  public class AttestationReviewsSummary
  {
    private static XmlSerializer _serializer = new XmlSerializer(
      typeof(AttestationReviewsSummary));

    private AttestationReviewSummary[] _reviews;

    public string ToXml()
    {
      StringBuilder sb = new StringBuilder();

      XmlWriterSettings settings = new XmlWriterSettings();
      settings.Indent = true;
      settings.OmitXmlDeclaration = true;

      using (XmlWriter xw = XmlWriter.Create(sb, settings))
      {
        ToXml(xw);
      }

      return sb.ToString();
    }

    public void ToXml(XmlWriter destination)
    {
        _serializer.Serialize(destination, this);
    }

    public static AttestationReviewsSummary FromXml(XmlReader source)
    {
        return (AttestationReviewsSummary)_serializer.Deserialize(source);
    }

    /// <summary>
    /// Same guarded reading path as the other FromXml(string): no XML resolver, and both readers
    /// are disposed on return.
    /// </summary>
    public static AttestationReviewsSummary FromXml(string xml)
    {
      using (StringReader reader = new StringReader(xml))
      {
        using (XmlTextReader tr = new XmlTextReader(reader))
        {
          tr.XmlResolver = null;
          return FromXml(tr);
        }
      }
    }

    /// <summary>
    /// Serialized as a Reviews element with one Review child per array entry.
    /// </summary>
    [XmlArrayItem("Review")]
    [XmlArray("Reviews")]
    public AttestationReviewSummary[] Reviews
    {
      get
      {
        return _reviews;
      }
      set
      {
        ExceptionHelpers.ThrowIfNull(value);
        _reviews = value;
      }
    }
  }
  #endregion

  #region AttestationReviewSummary

  [Obsolete]
  public class AttestationReviewSummary
  {
    private AttestationReview _review;
    private ObjectInformation[] _members;

    /// <summary>
    /// The review settings are written under a Settings element, not under the property name.
    /// </summary>
    [XmlElement("Settings")]
    public AttestationReview AttestationReview
    {
      get { return this._review; }
      set { this._review = value; }
    }

    [XmlArrayItem("Member")]
    [XmlArray("Members")]
    public ObjectInformation[] Members
    {
      get { return this._members; }
      set { this._members = value; }
    }
  }
  #endregion

  #region AttestationSchedule

  /// <summary>
  /// Attestation schedule, either one-time or monthly, with a start instant and a duration. Monthly
  /// runs also use a day rule and a month set.
  /// </summary>
  [Obsolete]
  public class AttestationSchedule
  {
    private DateTime _startDate;
    private TimeSpan _duration;
    private ArsMonthlyScheduleDays _scheduleDays;
    private ScheduleMonth _scheduleMonths;

    /// <summary>
    /// Compared with the AttestationScheduleType strings by case-sensitive string equality. The
    /// default Undefined matches neither type, so both run-time calculations return null until a
    /// type is set.
    /// </summary>
    [XmlAttribute("type")]
    public string ScheduleType
    {
      get { return _type; }
      set { _type = value; }
    }

    [XmlAttribute("startDate")]
    public DateTime StartDate
    {
      get
      {
        return _startDate;
      }
      set
      {
        ExceptionHelpers.ThrowIfNull(value);
        // Local times are converted to UTC. Utc and Unspecified values are stored unchanged, so an
        // Unspecified value is effectively read as UTC when the run-time code compares it with
        // DateTime.UtcNow.
        if (value.Kind == DateTimeKind.Local)
          _startDate = value.ToUniversalTime();
        else
          _startDate = value;
      }
    }

    /// <summary>
    /// Not serialized itself; DurationString carries the same value in the duration attribute.
    /// </summary>
    [XmlIgnore]
    public TimeSpan Duration
    {
      get { return _duration; }
      set
      {
        ExceptionHelpers.ThrowIfNull(value);
        _duration = value;
      }
    }

    /// <summary>
    /// Day rule for monthly schedules: its Type selects either a fixed DayNumber or a weekday-based
    /// day resolved through ArsSchedule.
    /// </summary>
    [XmlElement("ScheduleDay")]
    public ArsMonthlyScheduleDays ScheduleDays
    {
      get { return _scheduleDays; }
      set { _scheduleDays = value; }
    }

    /// <summary>
    /// When this is null, the monthly calculations leave the month at 0, which no DateTime accepts,
    /// so they return null.
    /// </summary>
    [XmlElement("ScheduleMonth")]
    public ScheduleMonth ScheduleMonths
    {
      get { return _scheduleMonths; }
      set { _scheduleMonths = value; }
    }

    /// <summary>
    /// Not part of IsEqual, so two schedules that differ only in edit time compare equal.
    /// </summary>
    [XmlAttribute("lastEditTime")]
    public DateTime LastEditTime
    {
      get
      {
        return _lastEditTime;
      }
      set
      {
        _lastEditTime = value;
      }
    }

    /// <summary>
    /// Compares type, start, duration, day rule and months; obj1 and obj2 are dereferenced and must
    /// not be null.
    /// </summary>
    public static bool IsEqual(AttestationSchedule obj1, AttestationSchedule obj2)
    {
      return (obj1.Duration == obj2.Duration &&
              obj1.StartDate == obj2.StartDate &&
              obj1.ScheduleType == obj2.ScheduleType &&
              ArsMonthlyScheduleDays.IsEqual(obj1.ScheduleDays, obj2.ScheduleDays) &&
              ScheduleMonth.IsEqual(obj1.ScheduleMonths, obj2.ScheduleMonths));
    }

    /// <summary>
    /// UTC time of the next run, or null when there is none or the calculation throws. Exceptions
    /// are traced and swallowed. For monthly runs only the hour and minute of StartDate are used,
    /// and seconds are set to zero.
    /// </summary>
    [XmlIgnore]
    public DateTime? NextRunTime
    {
      get
      {
        DateTime? nextRunTime = null;

        try
        {
          var nowTime = DateTime.UtcNow;

          if (ScheduleType == AttestationScheduleType.OneTime)
          {
            Trace.TraceInformation("[AttestationSchedule.NextRunTime]: OneTime, StartDate={0}, Now={1}", this.StartDate.ToString("o"), nowTime.ToString("o"));
            // A one-time schedule has a next run only until now passes StartDate; the start
            // instant itself still counts.
            if (nowTime <= this.StartDate)
              nextRunTime = this.StartDate;
          }
          else if (ScheduleType == AttestationScheduleType.Monthly)
          {
            Trace.TraceInformation("[AttestationSchedule.NextRunTime]: Monthly, StartDate={0}, Now={1}", this.StartDate.ToString("o"), nowTime.ToString("o"));
            bool nextIsNextYear = false;
            bool isPastDay = false;
            bool isAfterStartTime = false;

            int nextDayNumber = 0;
            int nextMonthNumber = 0;
            int nextYearNumber = 0;
            int startHour = this.StartDate.Hour;
            int startMinute = this.StartDate.Minute;
            // Compares only the time of day, to the minute. With a 09:30 start, a now of 09:30:45
            // counts as after the start, so today's slot is already used.
            if (startHour < nowTime.Hour || (startHour == nowTime.Hour && startMinute <= nowTime.Minute))
              isAfterStartTime = true;

            if (this.ScheduleDays.Type == ArsMonthDayType.Number)
            {
              nextDayNumber = this.ScheduleDays.DayNumber;

              // The fixed day is past if it is earlier in the month than today, or it is today and
              // the start minute has arrived.
              if (nextDayNumber < nowTime.Day || (nextDayNumber == nowTime.Day && isAfterStartTime != false))
                isPastDay = true;


              if (this.ScheduleMonths != null)
              {
                // Stays in this month only if the month is scheduled and the day is still ahead.
                // Otherwise GetNextMonth picks the month, and its out flag decides whether the
                // year is advanced.
                if (ArsSchedule.IsCurrentMonth(nowTime, this.ScheduleMonths.MonthNumbers) && isPastDay == false)
                  nextMonthNumber = nowTime.Month;
                else
                  nextMonthNumber = ArsSchedule.GetNextMonth(nowTime.Month, this.ScheduleMonths.MonthNumbers, out nextIsNextYear);
              }

              // find the nearest future month with this day occurred
              bool foundRealDate = false;
              // Caps the search: after 11 failed date attempts the getter returns null, so a day
              // such as 31 over months that never have it cannot loop forever.
              int badMonthCounter = 0;
              while (foundRealDate == false)  // to avoid infinite loop in case day is bad anyway
              {
                badMonthCounter++;
                if (badMonthCounter >= 12)
                {
                  nextRunTime = null;
                  return nextRunTime;
                }

                try
                {
                  // Only checks that the date exists. For day 31 and month 2 the constructor
                  // throws, and the catch moves on to the next scheduled month.
                  new DateTime(nextIsNextYear ? nowTime.Year + 1 : nowTime.Year, nextMonthNumber, nextDayNumber); //exception if wrong date like 31 february
                  foundRealDate = true;
                }
                catch (Exception)
                {
                  // Saved to detect a month that does not change, which also happens when
                  // ScheduleMonths is null and the month stays 0.
                  int oldMonth = nextMonthNumber;
                  // A wrap into the next year is kept once made, also by an earlier step.
                  if (this.ScheduleMonths != null)
                  {
                    nextMonthNumber = ArsSchedule.GetNextMonth(nextMonthNumber, this.ScheduleMonths.MonthNumbers, out bool wrapped);
                    nextIsNextYear |= wrapped;
                  }
                  if (oldMonth == nextMonthNumber)  // only one month in schedule
                  {
                    nextRunTime = null;
                    return nextRunTime;
                  }
                }
              }

            }
            else if (this.ScheduleDays.Type == ArsMonthDayType.WeekDay)
            {
              // Weekday rule: the matching day is first resolved in the current month through
              // ArsSchedule.
              nextDayNumber = ArsSchedule.GetDayInThisMonthByScheduleDay(nowTime, this.ScheduleDays);
              if (this.ScheduleMonths != null)
              {
                if (ArsSchedule.IsCurrentMonth(nowTime, this.ScheduleMonths.MonthNumbers))
                {
                  // Keeps this month only if the resolved day is later than today, or is today
                  // before the start minute; this is the inverse of the fixed-day test.
                  if (nextDayNumber > nowTime.Day || (nextDayNumber == nowTime.Day && isAfterStartTime == false))
                  {
                    nextMonthNumber = nowTime.Month;
                  }
                  else
                  {
                    nextMonthNumber = ArsSchedule.GetNextMonth(nowTime.Month, this.ScheduleMonths.MonthNumbers, out nextIsNextYear);
                    DateTime nextTime = new DateTime(nextIsNextYear ? nowTime.Year + 1 : nowTime.Year, nextMonthNumber, 1);   // one day for calculation
                    // The day is resolved again in the chosen month, using that month's first day
                    // as the reference, because a weekday position falls on a different date in
                    // each month.
                    nextDayNumber = ArsSchedule.GetDayInThisMonthByScheduleDay(nextTime, this.ScheduleDays);
                  }
                }
                else  // not current month
                {
                  nextMonthNumber = ArsSchedule.GetNextMonth(nowTime.Month, this.ScheduleMonths.MonthNumbers, out nextIsNextYear);
                  DateTime nextTime = new DateTime(nextIsNextYear ? nowTime.Year + 1 : nowTime.Year, nextMonthNumber, 1);   // one day for calculation
                  nextDayNumber = ArsSchedule.GetDayInThisMonthByScheduleDay(nextTime, this.ScheduleDays);
                }
              }
            }

            // The year follows the wrap flag, and month and day come from whichever branch ran. An
            // invalid combination throws at the constructor below and is caught, giving null.
            if (nextIsNextYear)
              nextYearNumber = nowTime.Year + 1;
            else
              nextYearNumber = nowTime.Year;

            // Marked as UTC, the same time base as the DateTime.UtcNow value used for now.
            nextRunTime = new DateTime(nextYearNumber, nextMonthNumber, nextDayNumber, startHour, startMinute, 0, 0, DateTimeKind.Utc);
          }
        }
        catch (Exception exception)
        {
          // Errors are only traced, not rethrown, so callers see null.
          Trace.TraceError("[AttestationSchedule.NextRunTime]: {0}", exception.Message);
        }
        Trace.TraceInformation("[AttestationSchedule.NextRunTime]: nextRunTime={0}", nextRunTime);
        return nextRunTime;
      }
    }

    /// <summary>
    /// Backward mirror of NextRunTime: the latest run at or before dueTime, or before the current
    /// UTC time when dueTime is null. Returns null when there is no earlier run or the calculation
    /// throws.
    /// </summary>
    public DateTime? GetPreviousRunTime(DateTime? dueTime)
    {
      DateTime? previousRunTime = null;

      try
      {
        var nowTime = DateTime.UtcNow;
        // A supplied due time replaces now without any Kind conversion, so it is compared with
        // StartDate as given.
        if(dueTime.HasValue)
          nowTime = dueTime.Value;

        if (ScheduleType == AttestationScheduleType.OneTime)
        {
          Trace.TraceInformation("[AttestationSchedule.PreviousRunTime]: OneTime, StartDate={0}, Now={1}", this.StartDate.ToString("o"), nowTime.ToString("o"));
          if (nowTime >= this.StartDate)
            previousRunTime = this.StartDate;
        }
        else if (ScheduleType == AttestationScheduleType.Monthly)
        {
          Trace.TraceInformation("[AttestationSchedule.PreviousRunTime]: Monthly, StartDate={0}, Now={1}", this.StartDate.ToString("o"), nowTime.ToString("o"));
          bool previousIsPreviousYear = false;
          bool isFutureDay = false;
          bool isBeforeStartTime = false;

          int previousDayNumber = 0;
          int previousMonthNumber = 0;
          int previousYearNumber = 0;
          int startHour = this.StartDate.Hour;
          int startMinute = this.StartDate.Minute;
          // Before the start while the start hour or minute is still ahead. With a 09:30 start,
          // 09:29 is before it and 09:30 is not, so a run at 09:30 today counts as already past.
          if (startHour > nowTime.Hour || (startHour == nowTime.Hour && startMinute > nowTime.Minute))
            isBeforeStartTime = true;

          if (this.ScheduleDays.Type == ArsMonthDayType.Number)
          {
            previousDayNumber = this.ScheduleDays.DayNumber;

            // The fixed day is still in the future if it comes later this month, or it is today
            // and the start minute has not arrived.
            if (previousDayNumber > nowTime.Day || (previousDayNumber == nowTime.Day && isBeforeStartTime != false))
              isFutureDay = true;

            if (this.ScheduleMonths != null)
            {
              // Uses this month only if it is scheduled and the day has already come. Otherwise
              // GetPreviousMonth steps back, and its out flag decides whether the year drops by
              // one.
              if (ArsSchedule.IsCurrentMonth(nowTime, this.ScheduleMonths.MonthNumbers) && isFutureDay == false)
                previousMonthNumber = nowTime.Month;
              else
                previousMonthNumber = ArsSchedule.GetPreviousMonth(nowTime.Month, this.ScheduleMonths.MonthNumbers, out previousIsPreviousYear);
            }

            // find the nearest past month with this day occurred
            bool foundRealDate = false;
            // Same cap as in NextRunTime: 11 attempts, then null.
            int badMonthCounter = 0;
            while (foundRealDate == false)  // to avoid infinite loop in case day is bad anyway
            {
              badMonthCounter++;
              if (badMonthCounter >= 12)
              {
                previousRunTime = null;
                return previousRunTime;
              }

              try
              {
                new DateTime(previousIsPreviousYear ? nowTime.Year - 1 : nowTime.Year, previousMonthNumber, previousDayNumber); //exception if wrong date like 31 february
                foundRealDate = true;
              }
              catch (Exception)
              {
                // Saved to spot a month that does not move, as happens with a single scheduled
                // month or with null months leaving it at 0.
                int oldMonth = previousMonthNumber;
                // A wrap into the previous year is kept once made, also by an earlier step.
                if (this.ScheduleMonths != null)
                {
                  previousMonthNumber = ArsSchedule.GetPreviousMonth(previousMonthNumber, this.ScheduleMonths.MonthNumbers, out bool wrapped);
                  previousIsPreviousYear |= wrapped;
                }
                if (oldMonth == previousMonthNumber)  // only one month in schedule
                {
                  previousRunTime = null;
                  return previousRunTime;
                }
              }
            }

          }
          else if (this.ScheduleDays.Type == ArsMonthDayType.WeekDay)
          {
            // Weekday rule resolved in the current month first. If that day is still ahead, or
            // this month is not scheduled, it is resolved again in the previous scheduled month.
            previousDayNumber = ArsSchedule.GetDayInThisMonthByScheduleDay(nowTime, this.ScheduleDays);
            if (this.ScheduleMonths != null)
            {
              if (ArsSchedule.IsCurrentMonth(nowTime, this.ScheduleMonths.MonthNumbers))
              {
                if (previousDayNumber < nowTime.Day || (previousDayNumber == nowTime.Day && isBeforeStartTime == false))
                {
                  previousMonthNumber = nowTime.Month;
                }
                else
                {
                  previousMonthNumber = ArsSchedule.GetPreviousMonth(nowTime.Month, this.ScheduleMonths.MonthNumbers, out previousIsPreviousYear);
                  DateTime previousTime = new DateTime(previousIsPreviousYear ? nowTime.Year - 1 : nowTime.Year, previousMonthNumber, 1);   // one day for calculation
                  previousDayNumber = ArsSchedule.GetDayInThisMonthByScheduleDay(previousTime, this.ScheduleDays);
                }
              }
              else  // not current month
              {
                previousMonthNumber = ArsSchedule.GetPreviousMonth(nowTime.Month, this.ScheduleMonths.MonthNumbers, out previousIsPreviousYear);
                DateTime previousTime = new DateTime(previousIsPreviousYear ? nowTime.Year - 1 : nowTime.Year, previousMonthNumber, 1);   // one day for calculation
                previousDayNumber = ArsSchedule.GetDayInThisMonthByScheduleDay(previousTime, this.ScheduleDays);
              }
            }
          }

          // The year drops by one only if a backward wrap happened.
          if (previousIsPreviousYear)
            previousYearNumber = nowTime.Year - 1;
          else
            previousYearNumber = nowTime.Year;

          // Built like the next run: UTC, start hour and minute, zero seconds. An invalid date
          // throws and is caught below.
          previousRunTime = new DateTime(previousYearNumber, previousMonthNumber, previousDayNumber, startHour, startMinute, 0, 0, DateTimeKind.Utc);
        }
      }
      catch (Exception exception)
      {
        Trace.TraceError("[AttestationSchedule.NextRunTime]: '{0}'", exception.Message);
      }
      Trace.TraceInformation("[AttestationSchedule.PreviousRunTime]: previousRunTime={0}", previousRunTime);
      return previousRunTime;
    }

    /// <summary>
    /// Duration as an XML schema duration string through XmlConvert; for example, seven days is
    /// written as P7D. On read the string is parsed back, and a malformed string makes XmlConvert
    /// throw.
    /// </summary>
    [XmlAttribute("duration")]
    public string DurationString
    {
      get { return XmlConvert.ToString(_duration); }
      set
      {
        ExceptionHelpers.ThrowIfNull(value);
        _duration = XmlConvert.ToTimeSpan(value);
      }
    }



    /// <summary>
    /// Backing fields for ScheduleType and LastEditTime; a new schedule is Undefined and has
    /// LastEditTime at DateTime.MinValue.
    /// </summary>
    private string _type = AttestationScheduleType.Undefined;
    private DateTime _lastEditTime = DateTime.MinValue;
  }
  #endregion

  #region AttestationScheduleType

  /// <summary>
  /// String constants matched by ScheduleType with case-sensitive equality, so a value such as
  /// "monthly" matches neither run type.
  /// </summary>
  [Obsolete]
  public class AttestationScheduleType
  {
    public const string Undefined = "Undefined";
    public const string OneTime = "OneTime";
    public const string Monthly = "Monthly";
  }
  #endregion

  #region ScheduleMonth

  /// <summary>
  /// Month set for monthly schedules, held as one ArsMonthEnum attribute. IsEqual compares that
  /// value directly and dereferences both arguments.
  /// </summary>
  [Obsolete]
  public class ScheduleMonth
  {
    [XmlAttribute("monthNumbers")]
    public ArsMonthEnum MonthNumbers;

    public static bool IsEqual(ScheduleMonth obj1, ScheduleMonth obj2)
    {
      return (obj1.MonthNumbers == obj2.MonthNumbers);
    }

  }
  #endregion

  #region AttestationTarget

  /// <summary>
  /// The default target is group objects whose properties are reviewed rather than their existence,
  /// limited to the member attribute.
  /// </summary>
  [Obsolete]
  public class AttestationTarget
  {
    public AttestationTarget()
    {
      this.Category = AttestationTargetCategory.Groups;
      this.ObjectClass = "group";
      this.ReviewExistence = false;
      this.ReviewProperties = true;
      // A single AttributeToReview for member; assigning another array changes what is reviewed.
      this.AttributesToReview = new AttributeToReview[1] { new AttributeToReview("member") };
    }

    [XmlAttribute("category")]
    public AttestationTargetCategory Category { get; set; }
    [XmlAttribute("objectClass")]
    public string ObjectClass { get; set; }
    [XmlAttribute("reviewExistence")]
    public bool ReviewExistence { get; set; }
    [XmlAttribute("reviewProperties")]
    public bool ReviewProperties { get; set; }
    [XmlArrayItem("Attribute")]
    [XmlArray("AttributesToReview")]
    public AttributeToReview[] AttributesToReview { get; set; }

  }
  #endregion

  #region AttestationUICustomization

  /// <summary>
  /// Texts and attribute lists shown to reviewers; every property starts null.
  /// </summary>
  [Obsolete]
  public class AttestationUICustomization
  {
    public AttestationUICustomization()
    {

    }

    [XmlElement("AttestationTitle")]
    public string AttestationTitle { get; set; }
    [XmlElement("AttestationInstruction")]
    public string AttestationInstruction { get; set; }
    [XmlElement("TargetObject")]
    public AttestationTargetToShow TargetObject { get; set; }
    [XmlArray("AttributesToReview")]
    [XmlArrayItem("Attribute")]
    public AttestationAttributeToReview[] AttributesToReview { get; set; }

  }
  #endregion

  #region AttestationTargetToShow

  [Obsolete]
  public class AttestationTargetToShow
  {
    /// <summary>
    /// ShowAttributes starts as the EmptyArray instance rather than null.
    /// </summary>
    public AttestationTargetToShow()
    {
      ShowAttributes = EmptyArray<AttestationAttributeToShow>.Instance;
    }

    [XmlArrayItem("Attribute")]
    [XmlArray("ShowAttributes")]
    public AttestationAttributeToShow[] ShowAttributes { get; set; }

  }
  #endregion

  #region AttestationAttributeToReview

  [Obsolete]
  public class AttestationAttributeToReview
  {
    [XmlAttribute("name")]
    public string Name { get; set; }
    [XmlArray("ShowAttributes")]
    [XmlArrayItem("Attribute")]
    public AttestationAttributeToShow[] ShowAttributes { get; set; }
  }
  #endregion

  #region AttestationAttributeToShow

  /// <summary>
  /// One attribute to display, with its position given by Order.
  /// </summary>
  [Obsolete]
  public class AttestationAttributeToShow
  {
    [XmlAttribute("name")]
    public string Name { get; set; }

    [XmlAttribute("order")]
    public int Order { get; set; }

  }
  #endregion

  #region AttestationVersion

  /// <summary>
  /// Carries protocol and client versions. ProtocolVersion starts as CurrentProtocolVersion, while
  /// ClientVersion stays null until set.
  /// </summary>
  [Obsolete]
  public class AttestationVersion
  {
    public const string CurrentProtocolVersion = "1";

    public AttestationVersion()
    {
      ProtocolVersion = AttestationVersion.CurrentProtocolVersion;
    }

    [XmlAttribute("protocolVersion")]
    public string ProtocolVersion { get; set; }

    [XmlAttribute("clientVersion")]
    public string ClientVersion { get; set; }
  }
  #endregion

}
