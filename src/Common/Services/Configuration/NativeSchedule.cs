using System;
using System.Xml.Serialization;
using System.Xml;
using System.Text;
using System.IO;

namespace ActiveRoles.Common.Services.Configuration
{
    /// <summary>
    /// Root element is "Schedule" with no namespace, so stored XML must use that exact unqualified
    /// name to load back.
    /// </summary>
    [XmlRoot("Schedule", Namespace = "")]
    public class NativeSchedule
    {
        /// <summary>
        /// Every recurrence kind starts null so XmlSerializer omits it; only the kind that is set
        /// appears in the XML. MaxTime is always created, so it is written even when unused.
        /// </summary>
        public NativeSchedule()
        {
            Hourly = null;
            Daily = null;
            Weekly = null;
            Monthly = null;
            OneTime = null;

            OnServerStart = null;
            MaxTime = new NativeScheduleMaxTime();
        }

        [XmlElement("Hourly")]
        public NativeScheduleHourly Hourly { get; set; }

        [XmlElement("Daily")]
        public NativeScheduleDaily Daily { get; set; }

        [XmlElement("Weekly")]
        public NativeScheduleWeekly Weekly { get; set; }

        [XmlElement("Monthly")]
        public NativeScheduleMonthly Monthly { get; set; }

        [XmlElement("OneTime")]
        public NativeScheduleOneTime OneTime { get; set; }

        [XmlElement("OnServerStart")]
        public NativeScheduleOnServerStart OnServerStart { get; set; }

        [XmlElement("MaxTime")]
        public NativeScheduleMaxTime MaxTime { get; set; }

        #region Serialization

        /// <summary>
        /// XML serializer for the class.
        /// </summary>
        static private System.Xml.Serialization.XmlSerializer serializer
            = new System.Xml.Serialization.XmlSerializer(typeof(NativeSchedule));

        /// <summary>
        /// Serializes the current instance of the class to XML string.
        /// </summary>
        /// <returns>The string that contains serialized representation of the current instance.</returns>
        public string ToXml()
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings xws = new XmlWriterSettings();
            xws.Indent = true;
            xws.OmitXmlDeclaration = true;
            // Disposing the writer flushes it into the StringBuilder, so the string is read only
            // after the using block ends.
            using (XmlWriter xw = XmlWriter.Create(sb, xws))
            {
                this.ToXml(xw);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Serializes the current instance of the class to XML and writes
        /// the XML to the specified destination.
        /// </summary>
        /// <param name="destination">
        /// An <see cref="XmlWriter"/> capable of writing XML content.
        /// </param>
        public void ToXml(XmlWriter destination)
        {
            serializer.Serialize(destination, this);
        }

        /// <summary>
        /// Creates an instance of the <see cref="NativeSchedule"/> class
        /// by deserializing an XML document acquired from the specified source.
        /// </summary>
        /// <param name="source">
        /// An <see cref="XmlReader"/> that acquires XML document, where the class instance
        /// comes from.
        /// </param>
        /// <returns>
        /// A <see cref="NativeSchedule"/> instance generated from an XML.
        /// </returns>
        static public NativeSchedule FromXml(XmlReader source)
        {
            return (NativeSchedule)serializer.Deserialize(source);
        }

        /// <summary>
        /// Creates an instance of the <see cref="NativeSchedule"/> class
        /// by deserializing an XML document acquired from the specified string.
        /// </summary>
        /// <param name="xml">
         /// String that contains an XML document, where the class instance comes from.
        /// </param>
        /// <returns>
        /// A <see cref="NativeSchedule"/> instance generated from an XML.
        /// </returns>
        static public NativeSchedule FromXml(string xml)
        {
            // Turning off the resolver keeps DTDs and external entities in the input from being
            // fetched while loading.
            using (StringReader sr = new StringReader(xml))
            using (XmlTextReader xtr = new XmlTextReader(sr))
            {
                xtr.XmlResolver = null;
                return NativeSchedule.FromXml(xtr);
            }
        }

        #endregion

        /// <summary>
        /// Validates this instance.
        /// </summary>
        private void Validate()
        {
        }
    }

    public class NativeScheduleOnServerStart
        {
        }

    public class NativeScheduleOneTime
        {
        [XmlElement("Start")]
        public NativeScheduleStartDateTime Start { get; set; }
        }

    public class NativeScheduleHourly
        {
        [XmlElement("Start")]
        public NativeScheduleStartDateTime Start { get; set; }

        [XmlElement("Hours")]
        public Int32 Hours { get; set; }

        [XmlElement("Minutes")]
        public Int32 Minutes { get; set; }
        }

    public class NativeScheduleDaily
        {
        [XmlElement("Every")]
        public Int32 Every { get; set; }

        [XmlElement("Start")]
        public NativeScheduleStartDateTime Start { get; set; }
        }

    public class NativeScheduleWeekly
        {
        [XmlElement("Every")]
        public Int32 Every { get; set; }

        [XmlElement("Start")]
        public NativeScheduleStartDateTime Start { get; set; }

        /// <summary>
        /// Each day is written as a WeekDay element, its "which" attribute holding the sequence
        /// number and its text holding the day name.
        /// </summary>
        [XmlArray("Days"), XmlArrayItem("WeekDay")]
        public NativeScheduleWeeklyDay[] Days { get; set; }
        }

    public class NativeScheduleMonthly
        {
        [XmlElement("Start")]
        public NativeScheduleStartDateTime Start { get; set; }

        /// <summary>
        /// Uses the same WeekDay shape as the weekly schedule; Months lists which months the
        /// schedule covers.
        /// </summary>
        [XmlArray("Days"), XmlArrayItem("WeekDay")]
        public NativeScheduleWeeklyDay[] Days { get; set; }

        [XmlArray("Months"), XmlArrayItem("Month")]
        public ArsMonthEnum[] Months { get; set; }
        }

    public class NativeScheduleMaxTime
        {
        [XmlElement("Hours")]
        public Int32 Hours { get; set; }

        [XmlElement("Minutes")]
        public Int32 Minutes { get; set; }
        }

    public class NativeScheduleStartDateTime
        {
        /// <summary>
        /// Date and Time stay raw strings; nothing shown parses or checks their format.
        /// </summary>
        [XmlElement("Date")]
        public String Date { get; set; }

        [XmlElement("Time")]
        public String Time { get; set; }
        }

    public class NativeScheduleWeeklyDay
        {
        [XmlAttribute("which")]
        public SequenceNumberEnum Number { get; set; }

        /// <summary>
        /// The day name is the element text, for example &lt;WeekDay
        /// which="..."&gt;Monday&lt;/WeekDay&gt;.
        /// </summary>
        [XmlText]
        public System.DayOfWeek WeekDay { get; set; }
        }
}
