using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
	/// <summary>
	/// Represents a data structure used to specify notification schedule for a specific notification kind
	/// </summary>
	public class NotificationSchedule
	{
		/// <remarks/>
		public NotificationSchedule()
		{
		}

		/// <summary>
		/// Returns a deep copy of the NotificationSchedule instance
		/// </summary>
		public NotificationSchedule Clone()
		{
			// Value fields are copied and the day set is cloned, but the condition filter is
			// shared by reference between the copies.
			return new NotificationSchedule()
			{
				_scheduleKind = this._scheduleKind,
				_startTime = this._startTime,
				_endTime = this._endTime,
				_interval = this._interval,
				_daysOfWeek = this._daysOfWeek.Clone(),
				_maxMessages = this._maxMessages,
				_condition = this._condition
			};
		}

		/// <summary>
		/// Gets/sets the notification schedule kind
		/// </summary>
		[XmlAttribute("kind")]
		public NotificationScheduleKind ScheduleKind
		{
			get { return _scheduleKind; }
			set { _scheduleKind = value; }
		}

		/// <summary>
		/// Gets/sets the day schedule if periodic notification with DayOfWeek schedule is used
		/// </summary>
		[XmlIgnore]
		public NotificationScheduleDaysOfWeek DaysOfWeek
		{
			get { return _daysOfWeek; }
			set { _daysOfWeek = value; }
		}

		/// <summary>
		/// Gets/sets the start time
		/// </summary>
		[XmlIgnore]
		public TimeSpan StartTime
		{
			get { return _startTime; }
			set
			{
				// The bounds are 0 through 864000000000 ticks, which is 24 hours, so a time of
				// exactly 24:00:00 is still accepted.
				if ((value.Ticks < 0) || (value.Ticks > TimeSpan.TicksPerDay))
					throw new ArgumentException();
				_startTime = value;
			}
		}

		/// <summary>
		/// Gets/sets the notification interval
		/// </summary>
		[XmlIgnore]
		public TimeSpan Interval
		{
			get { return _interval; }
			set
			{
				// Intervals run from 600000000 ticks (1 minute) up to 24 hours; anything shorter
				// or longer throws.
				if ((value.Ticks < TimeSpan.TicksPerMinute) || (value.Ticks > TimeSpan.TicksPerDay))
					throw new ArgumentException();
				_interval = value;
			}
		}

		/// <summary>
		/// Gets/sets the end time
		/// </summary>
		[XmlIgnore]
		public TimeSpan EndTime
		{
			get { return _endTime; }
			set
			{
				if ((value.Ticks < 0) || (value.Ticks > TimeSpan.TicksPerDay))
					throw new ArgumentException();
				_endTime = value;
			}
		}

		/// <summary>
		/// Gets/sets the message number limit
		/// </summary>
		[XmlAttribute("maxMessages")]
		public Int32 MaximumMessageCount
		{
			get { return _maxMessages; }
			set { _maxMessages = value; }
		}

		/// <summary>
		/// Gets/sets an additional criterion for determining whether a periodic notification should be sent
		/// </summary>
		public WorkflowObjectFilter Condition
		{
			get { return _condition; }
			set { _condition = value; }
		}

		/// <remarks/>
		[XmlIgnore]
		public Boolean MaximumMessageCountSpecified
		{
			// The serializer uses this XxxSpecified pattern, so maxMessages is written only when
			// it is positive; the setter ignores input on purpose.
			get { return MaximumMessageCount > 0; }
			set { }
		}

		/// <summary>
		/// Gets/sets the start time string. This property is used for XML serialization only.
		/// </summary>
		[XmlAttribute("time")]
		public string StartTimeString
		{
			get { return XmlConvert.ToString(StartTime); }
			// Going through StartTime applies its range check, so an out-of-range XML value throws
			// while deserializing.
			set { StartTime = XmlConvert.ToTimeSpan(value); }
		}

		/// <summary>
		/// Gets/sets the interval string. This property is used for XML serialization only.
		/// </summary>
		[XmlAttribute("interval")]
		public string IntervalString
		{
			// Interval and end time are written only for Hourly schedules; other kinds omit both
			// attributes and keep their defaults on load.
			get { return (ScheduleKind != NotificationScheduleKind.Hourly) ? null : XmlConvert.ToString(Interval); }
			set { Interval = XmlConvert.ToTimeSpan(value); }
		}

		/// <summary>
		/// Gets/sets the end time string. This property is used for XML serialization only.
		/// </summary>
		[XmlAttribute("endTime")]
		public string EndTimeString
		{
			get { return (ScheduleKind != NotificationScheduleKind.Hourly) ? null : XmlConvert.ToString(EndTime); }
			set { EndTime = XmlConvert.ToTimeSpan(value); }
		}

		/// <summary>
		/// Gets/sets the days of week string. This property is used for XML serialization only.
		/// </summary>
		[XmlAttribute("daysOfWeek")]
		public string DaysOfWeekString
		{
			get { return _daysOfWeek.ToString(); }
			// Parse mutates the existing day set in place, so the instance created by the field
			// initializer must remain non-null.
			set { _daysOfWeek.Parse(value); }
		}

		#region Data members

		private NotificationScheduleKind _scheduleKind;
		private TimeSpan _startTime = TimeSpan.Zero;
		/// <summary>
		/// Default end is 23:59:59 and default interval is one hour, both inside the setter ranges.
		/// </summary>
		private TimeSpan _endTime = new TimeSpan(23, 59, 59); // End of day
		private TimeSpan _interval = new TimeSpan(1, 0, 0); // 1 hour
		private NotificationScheduleDaysOfWeek _daysOfWeek = new NotificationScheduleDaysOfWeek();
		private int _maxMessages;
		private WorkflowObjectFilter _condition;

		#endregion
	}

	/// <summary>
	/// Represents the days of week on which notification is sent
	/// </summary>
	public class NotificationScheduleDaysOfWeek
	{
		/// <summary>
		/// Indexed by the DayOfWeek numeric value, from Sunday = 0 to Saturday = 6; a new instance
		/// starts with every day enabled.
		/// </summary>
		private readonly bool[] _days = new bool[7];

		/// <remarks/>
		public NotificationScheduleDaysOfWeek()
		{
			for (int i = 0; i < _days.Length; i++)
				_days[i] = true;
		}

		/// <remarks/>
		public NotificationScheduleDaysOfWeek(NotificationScheduleDaysOfWeek obj)
		{
			_days = (bool[])obj._days.Clone();
		}

		/// <remarks/>
		public bool this[DayOfWeek day]
		{
			get { return _days[(int)day]; }
			set { _days[(int)day] = value; }
		}

		/// <remarks/>
		public override string ToString()
		{
			StringBuilder days = new StringBuilder();
			for (int i = 0; i < _days.Length; i++)
				if (_days[i])
				{
					if (days.Length > 0) days.Append(' ');
					// Output lists enabled days separated by spaces, for example "Monday Friday";
					// when no day is enabled it is an empty string.
					days.Append(((DayOfWeek)i).ToString());
				}
			return days.ToString();
		}

		/// <remarks/>
		public void Parse(string days)
		{
			// All days are cleared first so only days named in the input remain set; an empty
			// string therefore leaves none enabled.
			for (int i = 0; i < _days.Length; i++)
				_days[i] = false;
			char[] dayDelimiter = { ' ',',','\t',  ';' };
			// Space, comma, tab and semicolon are all accepted, and the empty entries that
			// consecutive delimiters produce are skipped.
			string[] daysOfWeek = days.Split(dayDelimiter);
			for (int i = 0; i < daysOfWeek.Length; i++)
			{
				var dayName = daysOfWeek[i];
				if (!string.IsNullOrEmpty(dayName))
				{
					// Enum.Parse is case-sensitive here and throws on an unknown name, after the
					// days have already been cleared.
					var day = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), dayName);
					_days[(int)day] = true;
				}
			}
		}


		/// <summary>
		/// Returns a deep copy of the NotificationScheduleDaysOfWeek instance
		/// </summary>
		public NotificationScheduleDaysOfWeek Clone()
		{
			NotificationScheduleDaysOfWeek obj = new NotificationScheduleDaysOfWeek();
			// The default constructor enables all days, then the copy overwrites every slot with
			// this instance's values.
			Array.Copy(_days, obj._days, _days.Length);
			return obj;
		}
	}
}
