using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Diagnostics;

namespace ActiveRoles.Common.Services.Configuration
{

  /// <summary>
  /// Maintains workflow's schedule settings;
  /// the schedule defines when scheduled workflow tasks are expected to run
  /// </summary>
  public class ArsSchedule
  {
    /// <summary>
    /// Starts as the current UTC time; the constructor then drops seconds and milliseconds so a new
    /// schedule begins on a whole minute.
    /// </summary>
    private DateTime _startDateTime = DateTime.UtcNow;

    /// <summary>
    /// Constructor. Initializes a new instance of the ArsSchedule class.
    /// </summary>
    public ArsSchedule()
    {
      NormalizeStartDateTime();
      IsLocalTime = false;
      IsDisabled = true;
      ScheduleType = ArsScheduleType.Daily;
      Hourly = new ArsHourlySchedule();
      Daily = new ArsDailySchedule();
      Weekly = new ArsWeeklySchedule();
      Monthly = new ArsMonthlySchedule();
    }
        
    /// <summary>
    /// Gets and sets whether the scheduled workflow tasks are expected
    /// to run at the server's current local time or universal time.
    /// This property is only used when the ScheduleType property is
    /// set to Hourly, Daily, Weekly or Monthly.
    /// </summary>
    [XmlAttribute("isLocalTime")]
    public bool IsLocalTime { get; set; }

    /// <summary>
    /// Gets and sets whether the scheduled workflow is disabled.
    /// </summary>
    [XmlAttribute("isDisabled")]
    public bool IsDisabled { get; set; }

    /// <summary>
    /// Gets and sets schedule type. Schedule type can be one of
    /// the values from ArsScheduleType class.
    /// </summary>
    [XmlAttribute("type")]
    public string ScheduleType { get; set; }

    /// <summary>
    /// Gets and sets the date and time when the schedule starts.
    /// </summary>
    [XmlAttribute("startDateTime")]
    public DateTime StartDateTime
    {
      get
      {
        return _startDateTime;
      }
      set
      {
        // Only UTC values are accepted; a Local or Unspecified value throws, including one read
        // from XML that carries no UTC marker.
        if (value.Kind != DateTimeKind.Utc)
          throw new ArgumentException();

        // Seconds and below are dropped, so 10:15:42.500 is stored as 10:15:00, which keeps the
        // period arithmetic on whole minutes.
        _startDateTime = new DateTime(
          value.Year, value.Month, value.Day, value.Hour, value.Minute, 0, DateTimeKind.Utc);
      }
    }

    [XmlElement("Hourly")]
    public ArsHourlySchedule Hourly { get; set; }

    [XmlElement("Daily")]
    public ArsDailySchedule Daily { get; set; }

    [XmlElement("Weekly")]
    public ArsWeeklySchedule Weekly { get; set; }

    [XmlElement("Monthly")]
    public ArsMonthlySchedule Monthly { get; set;}

    /// <summary>
    /// Gets and sets maximum workflow task processing duration.
    /// </summary>
    [XmlElement("MaxDuration")]
    public ArsMaxDuration MaxDuration { get; set; }
    
    public override bool Equals(object obj)
    {
      ArsSchedule schedule = obj as ArsSchedule;
      if (schedule == null)
        return false;
      
      if (ScheduleType != schedule.ScheduleType)
        return false;
      if (IsDisabled != schedule.IsDisabled)
        return false;
      if (!object.Equals(MaxDuration, schedule.MaxDuration))
        return false;

      // Although StartDateTime property of your intereset may not
      // be used by a certain schedule type, it is checked anyway
      if ((StartDateTime != schedule.StartDateTime) &&
          (ScheduleType != ArsScheduleType.OnServiceStart))
        return false;

      // Only the sub-schedule matching ScheduleType is compared; the others may differ and the
      // schedules still count as equal.
      switch (ScheduleType)
      {
        case ArsScheduleType.Undefined:
        case ArsScheduleType.OneTime:
        case ArsScheduleType.OnServiceStart:
          return true;
        case ArsScheduleType.Hourly:
          return Hourly.Equals(schedule.Hourly);
        case ArsScheduleType.Daily:
          return Daily.Equals(schedule.Daily);
        case ArsScheduleType.Weekly:
          return Weekly.Equals(schedule.Weekly);
        case ArsScheduleType.Monthly:
          return Monthly.Equals(schedule.Monthly);
        default:
          return false;
      }
    }

    public override int GetHashCode()
    {
      // Built from what Equals compares, so equal values give equal hash codes.
      return ScheduleType == null ? 0 : ScheduleType.GetHashCode();
    }

    /// <summary>
    /// Returns the next time when the workflow task is expected to run.
    /// The computation is carried out based on the time specified by the
    /// currentUTCtime parameter. This parameter provides the current time
    /// expressed in the universal time (UTC) format. If the task is not
    /// scheduled to run again, this method returns a null.
    /// </summary>
    public DateTime? GetNextRunTime(DateTime currentUtcTime)
    {
      if (IsDisabled)
      {
        Trace.TraceInformation(
          "[ArsSchedule.GetNextRunTime]: Schedule is disabled");
        return null;
      }

      if (currentUtcTime.Kind != DateTimeKind.Utc)
      {
        Trace.TraceWarning(
          "[ArsSchedule.GetNextRunTime]: DateTimeKind.Utc is expected! " +
          "currentUtcTime.Kind = '{0}'", currentUtcTime.Kind);
        return null;
      }

      // Stays null if a branch throws or finds no run, and for Undefined or OnServiceStart types.
      DateTime? nextRunTime = null;
      try
      {
        // With IsLocalTime the whole computation runs on local wall-clock values, and the result
        // is turned back into UTC at the end.
        DateTime now = IsLocalTime ?
          currentUtcTime.ToLocalTime() : currentUtcTime;

        // Rounding to a whole minute lets "now" compare cleanly with the minute-aligned
        // StartDateTime.
        now = RoundOffTime(now);

        Trace.TraceInformation(
          "[ArsSchedule.GetNextRunTime]: Schedule type '{0}', " +
          "StartDateTime={1}, Now={2}", ScheduleType,
          StartDateTime.ToString("o"), now.ToString("o"));
        
        if (ScheduleType == ArsScheduleType.OneTime)
        {
          if (now < StartDateTime)
            nextRunTime = StartDateTime;
        }
        else if (ScheduleType == ArsScheduleType.Hourly)
        {
          // A zero interval would make the tick division below divide by zero, so it is rejected
          // here.
          if ((Hourly.EveryHours < 0) ||
              (Hourly.EveryMinutes < 0) ||
              ((Hourly.EveryHours == 0) && (Hourly.EveryMinutes == 0)))
          {
            Trace.TraceWarning(
              "[ArsSchedule.GetNextRunTime]: Wrong values: EveryHours = {0}, " +
              "EveryMinutes = {1}", Hourly.EveryHours, Hourly.EveryMinutes);
            return null;
          }

          if (now < StartDateTime)
            nextRunTime = StartDateTime;
          else
          {
            TimeSpan span = now - StartDateTime;
            TimeSpan interval = new TimeSpan(
              Hourly.EveryHours, Hourly.EveryMinutes, 0);

            // Number of whole intervals already elapsed; e.g. start 08:00, every 1h30m, now 11:10
            // gives 3h10m / 1h30m = 2, so the next run is 08:00 + 3 x 1h30m = 12:30.
            long count = span.Ticks / interval.Ticks;
            
            // count + 1 puts the result strictly after now, even when now falls exactly on a run
            // time.
            nextRunTime = StartDateTime.AddTicks(interval.Ticks * (count + 1));
          }
        }
        else if (ScheduleType == ArsScheduleType.Daily)
        {
          if (Daily.EveryDays <= 0)
          {
            Trace.TraceWarning(
              "[ArsSchedule.GetNextRunTime]: Wrong value: " +
              "EveryDays = {0}", Daily.EveryDays);
            return null;
          }

          if (now < StartDateTime)
            nextRunTime = StartDateTime;
          else
          {
            TimeSpan span = now - StartDateTime;
            // span.Days drops partial days; e.g. start 1st 09:00, every 2 days, now 4th 12:00
            // gives 3 days, count 1, next run 5th 09:00.
            int count = span.Days / Daily.EveryDays;
            nextRunTime = StartDateTime.AddDays(Daily.EveryDays * (count + 1));
          }
        }
        else if (ScheduleType == ArsScheduleType.Weekly)
        {
          if ((Weekly.EveryWeeks <= 0) ||
              (Weekly.WeekDays == ArsWeekDayEnum.Undefined))
          {
            Trace.TraceWarning(
              "[ArsSchedule.GetNextRunTime]: Wrong values: " +
              "EveryWeeks = {0}, WeekDays = {1}", Weekly.EveryWeeks, Weekly.WeekDays);
            return null;
          }

          int weekCount = 0;
          int dayCount = 0;
          if (now >= StartDateTime)
          {
            TimeSpan span = now - StartDateTime;
            // Whole weeks and leftover days since the start; before the start both stay 0 and the
            // search begins at StartDateTime itself.
            weekCount = span.Days / 7;
            dayCount = span.Days % 7;
          }
          int dif = weekCount % Weekly.EveryWeeks;
          // Rounds the week count up to the next active week, searched from its first day; e.g.
          // every 3 weeks with 4 weeks elapsed moves to week 6.
          if (dif > 0) { weekCount += (Weekly.EveryWeeks - dif); dayCount = 0; }
          DateTime firstDayThisWeek = StartDateTime.AddDays(7 * weekCount + dayCount);

          // Checks the days left in that active week and takes the first selected weekday that
          // lies strictly after now.
          for (int i = 0; i < 7 - dayCount; i++)
          {
            DateTime day = firstDayThisWeek.AddDays(i);
            ArsWeekDayEnum dayEnum = ArsWeeklySchedule.FromDayOfWeek(day.DayOfWeek);
            if ((now < day) && ((dayEnum & Weekly.WeekDays) == dayEnum))
            {
              nextRunTime = day;
              break;
            }
          }
          if (nextRunTime == null)
          {
            // If nothing in this week fits, the first selected weekday of the next active week,
            // a full period later, is taken.
            DateTime nextWeek = StartDateTime.AddDays(7 * (weekCount + Weekly.EveryWeeks));
            for (int i = 0; i < 7 && nextRunTime == null; i++)
            {
              DateTime dateNextTime = nextWeek.AddDays(i);
              ArsWeekDayEnum day = ArsWeeklySchedule.FromDayOfWeek(dateNextTime.DayOfWeek);
              if ((day & Weekly.WeekDays) == day)
              {
                nextRunTime = dateNextTime;
              }
            }
          }
        }
        else if (ScheduleType == ArsScheduleType.Monthly)
        {
          #region Monthly schedule
          bool isCurrentDatePast = false;
          bool isTargetDatePast = false;
          bool isNextYear = false;
          int day = 0;
          int month = 0;
          int year = 0;

          int hour = StartDateTime.Hour;
          int minute = StartDateTime.Minute;

          // True when today's run time at StartDateTime's hour and minute has already come or
          // passed.
          if (hour < now.Hour || (hour == now.Hour && minute <= now.Minute))
          {
            isCurrentDatePast = true;
          }

          if (Monthly.Days.Type == ArsMonthDayType.Number)
          {
            if (Monthly.Days.DayNumber == 0 || Monthly.MonthNumbers == ArsMonthEnum.Undefined)
            {
              Trace.TraceWarning(
                "[ArsSchedule.GetNextRunTime]: Wrong values: " +
                "DayNumber = {0}, MonthNumbers = {1}", Monthly.Days.DayNumber, Monthly.MonthNumbers);
              return null;
            }

            day = Monthly.Days.DayNumber;
            // The target day counts as past if it is earlier this month, or today with the time
            // already reached.
            if (day < now.Day || (day == now.Day && isCurrentDatePast != false))
            {
              isTargetDatePast = true;
            }

            if (Monthly != null && IsCurrentMonth(now, Monthly.MonthNumbers) &&
                !isTargetDatePast)
            {
              month = now.Month;
            }
            else
            {
              month = GetNextMonth(now.Month, Monthly.MonthNumbers, out isNextYear);
            }

            bool anyMonth = false;
            int k = 0;
            // Steps through selected months until the day number exists there, e.g. day 31 skips
            // April; gives up after 11 attempts.
            while (!anyMonth)
            {
              k++;
              if (k >= 12)
              {
                // No months in schedule were set
                return null;
              }

              try
              {
                new DateTime(isNextYear ? now.Year + 1 : now.Year, month, day);
                anyMonth = true;
              }
              catch (Exception)
              {
                // No such day in the selected month. Get next selected month
                int skippedMonth = month;
                // A wrap into the next year is kept once made, also by an earlier step.
                month = GetNextMonth(month, Monthly.MonthNumbers, out bool wrapped);
                isNextYear |= wrapped;
                if (skippedMonth == month)
                {
                  // No months in schedule were set
                  return null;
                }
              }
            }
          }
          else if (Monthly.Days.Type == ArsMonthDayType.WeekDay)
          {
            if (Monthly.MonthNumbers == ArsMonthEnum.Undefined)
            {
              Trace.TraceWarning(
                "[ArsSchedule.GetNextRunTime]: Wrong value: " +
                "MonthNumbers = {0}", Monthly.MonthNumbers);
              return null;
            }

            // The weekday-based day is worked out for the current month first and recomputed below
            // if another month is chosen.
            day = GetDayInThisMonthByScheduleDay(now, Monthly.Days);

            if (Monthly != null && IsCurrentMonth(now, Monthly.MonthNumbers))
            {
              if (day > now.Day || (day == now.Day && !isCurrentDatePast))
              {
                month = now.Month;
              }
              else
              {
                month = GetNextMonth(now.Month, Monthly.MonthNumbers, out isNextYear);
                DateTime nextMonthFirstDay = new DateTime(
                  isNextYear ? now.Year + 1 : now.Year, month, 1);
                day = GetDayInThisMonthByScheduleDay(nextMonthFirstDay, Monthly.Days);
              }
            }
            else
            {
              month = GetNextMonth(now.Month, Monthly.MonthNumbers, out isNextYear);
              DateTime nextMonthFirstDay = new DateTime(
                isNextYear ? now.Year + 1 : now.Year, month, 1);
              day = GetDayInThisMonthByScheduleDay(nextMonthFirstDay, Monthly.Days);
            }
          }
          else
          {
            Trace.TraceWarning(
              "[ArsSchedule.GetNextRunTime]: Unsupported Days type");
          }

          if (isNextYear)
            year = now.Year + 1;
          else
            year = now.Year;

          // Hour and minute come from StartDateTime; an unsupported Days type leaves month and day
          // at 0, which throws here and ends up as a null result.
          nextRunTime = new DateTime(year, month, day, hour, minute, 0, 0, DateTimeKind.Utc);
          #endregion // Monthly schedule
        }
      }
      catch (Exception exception)
      {
        Trace.TraceError(
          "[ArsSchedule.GetNextRunTime]: {0}", exception.Message);
      }
      Trace.TraceInformation(
        "[ArsSchedule.GetNextRunTime]: nextRunTime={0}", nextRunTime);

      // The result holds local wall-clock values; it is relabelled Local and turned into UTC
      // before it is returned.
      if (IsLocalTime && nextRunTime.HasValue)
      {
        DateTime nextRun = nextRunTime.Value;

        nextRunTime = new DateTime(
          nextRun.Year, nextRun.Month, nextRun.Day, nextRun.Hour, nextRun.Minute, nextRun.Second,
          nextRun.Millisecond, DateTimeKind.Local).ToUniversalTime();

        Trace.TraceInformation(
          "[ArsSchedule.GetNextRunTime]: " +
          "After transformation from local to universal time, " +
          "nextRunTime = {0}", nextRunTime);
      }
      return nextRunTime;
    }

    #region Helper methods

    /// <summary>
    /// Removes seconds, milliseconds and the ticks below a millisecond from the default start time
    /// so it starts on a whole minute.
    /// </summary>
    private void NormalizeStartDateTime()
    {
      _startDateTime = _startDateTime.AddSeconds(-1 * _startDateTime.Second);
      _startDateTime = _startDateTime.AddMilliseconds(-1 * _startDateTime.Millisecond);
      _startDateTime = _startDateTime.AddTicks(-1 * (_startDateTime.Ticks % TimeSpan.TicksPerMillisecond));
    }

    /// <summary>
    /// Rounds the given time to the nearest minute;
    /// i.e. time would be forced to the time exactly where seconds and milliseconds are zeros
    /// </summary>
    /// <param name="time">Time to round</param>
    /// <returns>
    /// Rounded DateTime value
    /// </returns>
    public static DateTime RoundOffTime(DateTime time)
    {
      TimeSpan thirtySeconds = new TimeSpan(0, 0, 30);

      // Keeps the Kind of the input; 30 seconds or more round up, e.g. 10:15:30 becomes 10:16:00,
      // and 10:15:29 becomes 10:15:00.
      DateTime ret = new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute,
                                  0, time.Kind);
      if (time - ret >= thirtySeconds)
        ret = ret.AddMinutes(1.0);

      return ret;
    }

    /// <summary>
    /// Returns the day of the month of the configured weekday occurrence; returns 0 for any other
    /// WeekDayInMonth value.
    /// </summary>
    internal static int GetDayInThisMonthByScheduleDay(DateTime date, ArsMonthlyScheduleDays scheduleDay)
    {
      int day = 0;

      if (scheduleDay.WeekDayInMonth >= ArsMonthWeekNumberEnum.First &&
          scheduleDay.WeekDayInMonth <= ArsMonthWeekNumberEnum.Fourth)
      {
        DateTime firstDayInMonth = new DateTime(date.Year, date.Month, 1, 0, 0, 0,
          DateTimeKind.Utc);
        // Days from the 1st to the first wanted weekday, wrapped into 0..6; e.g. the 1st a Friday
        // (5) and wanted Monday (1) gives -4 + 7 = 3, so the 4th.
        int daysBeforeWeekDay = scheduleDay.WeekDay - firstDayInMonth.DayOfWeek;
        if (daysBeforeWeekDay < 0)
          daysBeforeWeekDay = 7 + daysBeforeWeekDay;
        DateTime firstWeekDayInMonth = firstDayInMonth.AddDays(daysBeforeWeekDay);
        DateTime targetDay = firstWeekDayInMonth.AddDays(7 * ((int)scheduleDay.WeekDayInMonth - 1));
        day = targetDay.Day;
      }
      else if (scheduleDay.WeekDayInMonth == ArsMonthWeekNumberEnum.Last)
      {
        DateTime lastDayInMonth = new DateTime(date.Year, date.Month, 1, 0, 0, 0,
          DateTimeKind.Utc);
        lastDayInMonth = lastDayInMonth.AddMonths(1);
        lastDayInMonth = lastDayInMonth.AddDays(-1);
        // Moves back from the month's last day to the wanted weekday, giving 0..-6 days.
        int daysAfterWeekDay = scheduleDay.WeekDay - lastDayInMonth.DayOfWeek;
        if (daysAfterWeekDay > 0)
          daysAfterWeekDay = daysAfterWeekDay - 7;
        DateTime lastWeekDayInMonth = lastDayInMonth.AddDays(daysAfterWeekDay);
        day = lastWeekDayInMonth.Day;
      }

      return day;
    }


    internal static bool IsCurrentMonth(DateTime date, ArsMonthEnum monthNumbers)
    {
      if (monthNumbers == ArsMonthEnum.Undefined)
        return false;

      int monthValue = 1;
      // Month n is bit n-1 of the flags, so March is tested against 4.
      monthValue <<= date.Month - 1;
      if (((int)monthNumbers & monthValue) == 0)
        return false;

      return true;
    }

    /// <summary>
    /// Returns the next selected month after currentMonth and sets nextYear when it wraps into
    /// January or later; it can return currentMonth itself when that is the only month set. Returns
    /// 0 when none are set.
    /// </summary>
    internal static int GetNextMonth(int currentMonth, ArsMonthEnum monthNumbers, out bool nextYear)
    {
      nextYear = false;
      if (monthNumbers == ArsMonthEnum.Undefined)
        return 0;

      int monthValue = 1;
      monthValue <<= (currentMonth - 1);
      int moveMonthValue = monthValue;

      for (int i = currentMonth + 1; i <= 12; i++)
      {
        moveMonthValue <<= 1;
        if ((moveMonthValue & (int)monthNumbers) != 0)
        {
          return i;
        }
      }

      nextYear = true;
      moveMonthValue = 1;
      for (int i = 1; i <= (currentMonth); i++)
      {
        if ((moveMonthValue & (int)monthNumbers) != 0)
        {
          return i;
        }
        moveMonthValue <<= 1;
      }

      return 0;
    }

    /// <summary>
    /// Mirror of GetNextMonth going backwards; 2048 is the bit for December.
    /// </summary>
    internal static int GetPreviousMonth(int currentMonth, ArsMonthEnum monthNumbers,
      out bool previousYear)
    {
      previousYear = false;
      if (monthNumbers == ArsMonthEnum.Undefined)
        return 0;

      int monthValue = 1;
      monthValue <<= (currentMonth - 1);
      int moveMonthValue = monthValue;

      for (int i = currentMonth - 1; i >= 1; i--)
      {
        moveMonthValue >>= 1;
        if ((moveMonthValue & (int)monthNumbers) != 0)
        {
          return i;
        }
      }

      previousYear = true;
      moveMonthValue = (int)ArsMonthEnum.December;
      for (int i = 12; i >= (currentMonth); i--)
      {
        if ((moveMonthValue & (int)monthNumbers) != 0)
        {
          return i;
        }
        moveMonthValue >>= 1;
      }

      return 0;
    }

    #endregion // Helper methods


    #region Serialization helper methods

    /// <summary>
    /// One serializer is shared by every instance, since building one is costly.
    /// </summary>
    static XmlSerializer serializer =
      new XmlSerializer(typeof(ArsSchedule));

    /// <summary>
    /// Serializes the object to an XML-formatted string
    /// that is returned by this method.
    /// </summary>
    public string ToXml()
    {
      StringBuilder sb = new StringBuilder();
      XmlWriterSettings settings = new XmlWriterSettings();
      settings.Indent = true;
      settings.OmitXmlDeclaration = true;
      using (XmlWriter writer = XmlWriter.Create(sb, settings))
        this.ToXml(writer);
      return sb.ToString();
    }

    /// <summary>
    /// Serializes the object to an XML data using the specified XmlWriter.
    /// </summary>
    /// <param name="destination">
    /// The XmlWriter instance used to write the XML document
    /// that represents the object state.
    /// </param>
    public void ToXml(XmlWriter destination)
    {
      serializer.Serialize(destination, this);
    }

    /// <summary>
    /// Deserializes an object from an XML data using the specified XmlReader.
    /// </summary>
    /// <param name="source">
    /// The XmlReader instance providing access to the XML document
    /// that represents the object state.
    /// </param>
    public static ArsSchedule FromXml(XmlReader source)
    {
      return (ArsSchedule)serializer.Deserialize(source);
    }

    /// <summary>
    /// Deserializes an object from an XML-formatted string.
    /// </summary>
    /// <param name="xml">
    /// An XML-formatted string representing the object state.
    /// </param>
    public static ArsSchedule FromXml(string xml)
    {
      using (StringReader reader = new StringReader(xml))
      using (XmlTextReader xmlReader = new XmlTextReader(reader))
      {
        // Turning off the resolver stops the reader from fetching external entities or DTDs while
        // parsing.
        xmlReader.XmlResolver = null;
        return FromXml(xmlReader);
      }
    }

    #endregion // Serialization helper methods
  }

}
