/*
 * Defines the allowed control action names and an XML-serializable record for starting, extending
 * or stopping a target. The record round-trips through one shared XmlSerializer, as a string or
 * through a reader or writer. A comparer orders records by Date. Duration is stored as a TimeSpan
 * but serialized through DurationString, and DN is never serialized.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
    [Obsolete]
    public class AttestationReviewControlActionType
    {
        public const String Start = "Start";
        public const String Extend = "Extend";
        public const String Stop = "Stop";
    }

    [Obsolete]
    public class AttestationReviewControlAction
    {
        /// <summary>
        /// Built once per type and shared by every ToXml and FromXml call.
        /// </summary>
        private static XmlSerializer _serializer = new XmlSerializer(typeof (AttestationReviewControlAction));
        private Guid _targetGuid;
        private bool _isAttestationGuid;
        private String _type;
        private TimeSpan _duration;
        private DateTime _date;
        private String _dn;
        private static readonly IComparer<AttestationReviewControlAction> _controlActionComparer 
            = new _ControlActionComparer();

        public static IComparer<AttestationReviewControlAction> ControlActionComparer
        {
            get { return _controlActionComparer; }
        }

        /// <summary>
        /// Excluded from XML, so DN is lost after a round trip.
        /// </summary>
        [XmlIgnore]
        public String DN
        {
            get { return _dn; }
            set { _dn = value; }
        }

        [XmlAttribute("targetGuid")]
        public Guid TargetGuid
        {
            get { return _targetGuid; }
            set { _targetGuid = value; }
        }

        [XmlAttribute("isAttestationGuid")]
        public bool IsAttestationGuid
        {
            get { return _isAttestationGuid; }
            set { _isAttestationGuid = value; }
        }

        [XmlAttribute("type")]
        public String Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Persisted only through DurationString.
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

        [XmlAttribute("duration")]
        public String DurationString
        {
            // Uses the XML duration format, so 1 day 2 hours becomes "P1DT2H". A malformed string
            // makes XmlConvert.ToTimeSpan throw FormatException.
            get { return XmlConvert.ToString(_duration); }
            set
            {
                ExceptionHelpers.ThrowIfNull(value);
                _duration = XmlConvert.ToTimeSpan(value);
            }
        }

        [XmlAttribute("date")]
        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }

        public bool IsValid()
        {
            // Requires a non-empty target and a type equal to one of the three constants. The
            // string comparison is ordinal and case-sensitive, so "start" is invalid.
            return ((_targetGuid != Guid.Empty)
                && ((_type == AttestationReviewControlActionType.Start)
                    || (_type == AttestationReviewControlActionType.Extend)
                    || (_type == AttestationReviewControlActionType.Stop)));
        }

        public String ToXml()
        {
            StringBuilder result = new StringBuilder();
            // Indented output without an XML declaration, so the fragment can be embedded.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.OmitXmlDeclaration = true;

            // Disposing the writer flushes it into the builder before ToString reads the builder.
            using (XmlWriter destination = XmlWriter.Create(result, settings))
            {
                ToXml(destination);
            }

            return result.ToString();
        }

        public void ToXml(XmlWriter destination)
        {
            _serializer.Serialize(destination, this);
        }

        public static AttestationReviewControlAction FromXml(XmlReader source)
        {
            return (AttestationReviewControlAction) _serializer.Deserialize(source);
        }

        public static AttestationReviewControlAction FromXml(String xml)
        {
            using (StringReader stream = new StringReader(xml))
            {
                using (XmlTextReader reader = new XmlTextReader(stream))
                {
                    // DTDs are skipped and no resolver is set, so no external resources are
                    // fetched while parsing.
                    reader.DtdProcessing = DtdProcessing.Ignore;
                    reader.XmlResolver = null;
                    return FromXml(reader);
                }
            }
        }

        private class _ControlActionComparer : IComparer<AttestationReviewControlAction>
        {
            /// <summary>
            /// Ascending by Date only. Records with equal dates compare as equal, whatever their
            /// type or target.
            /// </summary>
            public int Compare(AttestationReviewControlAction x, AttestationReviewControlAction y)
            {
                return (DateTime.Compare(x.Date, y.Date));
            }
        }
    }
}
#pragma warning restore 1591
