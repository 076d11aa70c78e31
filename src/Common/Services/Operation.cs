/*
 * Models an operation with its request and response, initial request, tasks, extensions, execution
 * report, RFI additional information and previous attributes, and converts it to and from
 * XmlOperation and an XML string. Several values are not fields but controls on the request or
 * response. ID lives in the response controls; PendingReason, OperationReason and the cancel flag
 * live in the request controls. So without a Request they read as null or false, and writes are
 * dropped or traced. Because Response comes from Request.Response, FromXmlObject must load the
 * request before the response and the ID. ToXmlObject writes only the task count, not the tasks.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Globalization;
using System.Xml;
using ActiveRoles.Requests;
using ActiveRoles.XmlObjects;
using ActiveRoles.XmlSerialization;
using ActiveRoles.Common.Services.Configuration;

namespace ActiveRoles.Common.Services
{
    public class Operation
    {
        private readonly TaskCollection _tasks = new TaskCollection();
        /// <summary>
        /// Keyed by extension name; FromXmlObject and Clone add entries with Dictionary.Add, so two
        /// extensions with the same name throw ArgumentException.
        /// </summary>
        private readonly Dictionary<string, OperationExtension> _extensions = new
        Dictionary<string, OperationExtension>();
        private readonly List<RFIAdditionalInfo> _rfiAdditionalInfo = new List<RFIAdditionalInfo>();
        private readonly ArsAttributeCollection _previousAttributes = new SimpleArsAttributeCollection();

        public Dictionary<string, OperationExtension> Extensions { get { return _extensions; } }

        /// <summary>
        /// Not readonly, because FromXmlObject replaces it with the deserialized report.
        /// </summary>
        private ExecutionReport _executionReport = new ExecutionReport();

        /// <summary>
        /// Starts as a shared empty array rather than null, so ToXmlObject can read
        /// TargetLinks.Length directly.
        /// </summary>
        private LinkInformation[] _targetLinks = EmptyArray<LinkInformation>.Instance;
        private DateTime _creationTime;
        private DateTime _modificationTime;

        public Guid Guid { get; set; }

        public Guid DatabaseGuid { get; set; }

        public Guid ServerGuid { get; set; }

        public Guid? ImportedDatabaseGuid { get; set; }

        public string ServerName { get; set; }

        /// <summary>
        /// Stored as the OperationID control of the response, so it exists only once Request and
        /// its Response are set. A null value is ignored, a read-only controls collection throws
        /// InvalidOperationException, and without a response the value is dropped with a trace
        /// warning.
        /// </summary>
        public string ID
        {
            get
            {
                if (Response == null)
                    return null;

                return Response.Controls.GetString("OperationID");
            }
            set
            {
                if (value == null)
                    return;

                if (Response != null)
                {
                    if (Response.Controls.IsReadOnly)
                        throw new InvalidOperationException("Controls collection is readonly!");

                    Response.Controls.Add(ArsControl.Create("OperationID", value));
                    return;
                }
                Trace.TraceWarning("[Opearion.ID]: Response == null");
            }
        }
        public string ParentID { get; set; }
        public string ParentType { get; set; }
        public string Category { get; set; }
        public string Type { get; set; }
        public string Status { get; set; }
        public InitiatorInformation Initiator { get; set; }
        public InitiatorInformation CancellationInitiator { get; set; }
        public string CancellationReason { get; set; }
        public string CancellationCause { get; set; }
        public ObjectInformation Target { get; set; }
        public LinkInformation[] TargetLinks
        {
            get { return _targetLinks; }
            set { _targetLinks = value; }
        }

        /// <summary>
        /// Stored in UTC by the setter's ToUniversalTime: a Local value is shifted, a Utc value is
        /// kept, and under DateTime rules an Unspecified value is treated as local.
        /// </summary>
        public DateTime CreationTime
        {
            get { return _creationTime; }
            set { _creationTime = value.ToUniversalTime(); }
        }

        /// <summary>
        /// Converts the stored UTC value to the machine's local time on each read.
        /// </summary>
        public DateTime LocalCreationTime
        {
            get { return _creationTime.ToLocalTime(); }
        }

        public DateTime ModificationTime
        {
            get { return _modificationTime; }
            set { _modificationTime = value.ToUniversalTime(); }
        }

        public DateTime LocalModificationTime
        {
            get { return _modificationTime.ToLocalTime(); }
        }
        public Request Request { get; set; }
        public Request InitialRequest { get; set; }

        /// <summary>
        /// Null when no request is set; FromXmlObject relies on it being non-null once the request
        /// is loaded.
        /// </summary>
        public Response Response
        {
            get
            {
                if (this.Request == null) return null;
                return this.Request.Response;
            }
        }

        public TaskCollection Tasks
        {
            get { return _tasks; }
        }

        public Guid CleanupTaskID { get; set; }

        public bool ReadyForCleanup { get; set; }

        public bool Saved { get; set; }

        /// <summary>
        /// Kept as a request control. The getter returns null without a request; the setter throws
        /// on null and only traces a warning when there is no request.
        /// </summary>
        public string PendingReason
        {
            get
            {
                if (Request == null)
                    return null;

                return Request.Controls.GetString("InternalARSControl_pendingReason");
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                if (Request != null)
                {
                    Request.Controls.Add(ArsControl.Create("InternalARSControl_pendingReason", value));
                    return;
                }
                Trace.TraceWarning("[Opearion.PendingReason]: Request == null");
            }
        }

        /// <summary>
        /// Writes without a request are ignored. A null value adds a valueless OperationReason
        /// control, and only when that control is already present.
        /// </summary>
        public string OperationReason
        {
            get
            {
                if (Request == null)
                    return null;

                return Request.Controls.GetString("OperationReason");
            }
            set
            {
                if (Request == null)
                    return;

                if (value != null)
                {
                    Request.Controls.Add(ArsControl.Create("OperationReason", value));
                }
                else if(Request.Controls["OperationReason"] != null)
                {
                    Request.Controls.Add(ArsControl.Create("OperationReason"));
                }
            }
        }

        /// <summary>
        /// The control says whether the initiator cannot cancel, so its parsed value is negated; a
        /// missing or empty control allows cancelling, and a non-boolean string makes
        /// Boolean.Parse throw. Without a request the answer is false.
        /// </summary>
        public bool AllowInitiatorCancelOperation
        {
            get
            {
                return Request != null
                    && (String.IsNullOrEmpty(Request.Controls.GetString("InitiatorCannotCancelOperation"))
                    || !Boolean.Parse(Request.Controls.GetString("InitiatorCannotCancelOperation")));
            }
            // Stores the negated flag as text, so setting true writes "False" and setting false
            // writes "True".
            set
            {
                if (Request != null)
                {
                    Request.Controls.Add(ArsControl.Create("InitiatorCannotCancelOperation", (!value).ToString()));
                }
            }
        }

        public ExecutionReport ExecutionReport
        {
            get { return _executionReport; }
        }

        public List<RFIAdditionalInfo> RFIAdditionalInformation
        {
            get { return _rfiAdditionalInfo; }
        }

        public ArsAttributeCollection PreviousAttributes
        {
            get { return _previousAttributes; }
        }

        /// <summary>
        /// Serializes the result of ToXmlObject with the shared serializer on Request.
        /// </summary>
        public string ToXml()
        {
            return Request.XmlSerializer.Serialize(ToXmlObject());
        }

        /// <summary>
        /// Extensions, target links, RFI information and previous attributes are written only when
        /// non-empty, so empty ones stay null in the XML object. ID and OperationReason are read
        /// through their control-backed properties, so they are null without a request or response.
        /// </summary>
        public XmlOperation ToXmlObject()
        {
            XmlOperation o = new XmlOperation();

            o.Category = this.Category;
            o.ID = this.ID;
            o.ParentID = this.ParentID;
            o.ParentType = this.ParentType;
            o.Type = this.Type;
            o.Guid = this.Guid;
            o.CleanupTaskID = CleanupTaskID.ToString();
            o.DatabaseGuid = this.DatabaseGuid.ToString();
            o.ServerGuid = this.ServerGuid.ToString();
            o.ImportedDatabaseGuid = ImportedDatabaseGuid.HasValue ? ImportedDatabaseGuid.Value.ToString() : null;
            o.ServerName = this.ServerName;
            o.OperationReason = this.OperationReason;

            if (Request != null)
            {
                o.OperationRequest = new XmlOperationRequest();
                o.OperationRequest.Request = Request.ToXmlObject();

                o.OperationResponse = new XmlOperationResponse();
                o.OperationResponse.Response = Response.ToXmlObject(Request);
            }
            if (InitialRequest != null)
            {
                o.InitialOperationRequest = new XmlOperationRequest();
                o.InitialOperationRequest.Request = InitialRequest.ToXmlObject();
            }

            o.Initiator = this.Initiator;
            o.Target = this.Target;
            o.Status = this.Status;
            o.TaskCount = Tasks.Count;
            // The backing fields already hold UTC, so they are written as UTC directly.
            o.CreationTime = XmlConvert.ToString(_creationTime, XmlDateTimeSerializationMode.Utc);
            o.ModificationTime = XmlConvert.ToString(_modificationTime, XmlDateTimeSerializationMode.Utc);
            o.ReadyForCleanup = this.ReadyForCleanup;
            o.CancellationInitiator = CancellationInitiator;
            o.CancellationReason = CancellationReason;
            o.CancellationCause = CancellationCause;

            if (_executionReport != null)
                o.ExecutionReport = _executionReport.ToXmlObject();

            if (_extensions.Count > 0)
            {
                o.Extensions = new XmlOperationExtension[_extensions.Count];
                int n = 0;
                foreach (OperationExtension ext in _extensions.Values)
                {
                    o.Extensions[n++] = ext.ToXmlObject();
                }
            }

            if (TargetLinks.Length > 0)
            {
                o.TargetLinks = new LinkInformation[TargetLinks.Length];
                TargetLinks.CopyTo(o.TargetLinks, 0);
            }

            if(RFIAdditionalInformation.Count > 0)
            {
                o.RFIAdditionalInformation = new RFIAdditionalInfo[RFIAdditionalInformation.Count];
                RFIAdditionalInformation.CopyTo(o.RFIAdditionalInformation, 0);
            }

            if(PreviousAttributes.Count > 0)
            {
                o.PreviousAttributes = RequestSerializationHelpers.ConvertArsAttributeCollectionToXmlObjectArray(PreviousAttributes);
            }

            return o;
        }

        /// <summary>
        /// Deserializes the string to XmlOperation and hands it to FromXmlObject.
        /// </summary>
        public static Operation FromXml(string xml)
        {
            return FromXmlObject((XmlOperation)Request.XmlSerializer.Deserialize(typeof(XmlOperation), xml));
        }

        /// <summary>
        /// Order matters here. Request is loaded first because Response is taken from
        /// Request.Response, and ID is assigned only after the response is initialized because it
        /// is stored among the response's controls. Null GUID strings, and for CleanupTaskID and
        /// ImportedDatabaseGuid also empty ones, leave the defaults; others must parse, since new
        /// Guid throws on malformed text. Times are read as UTC. TaskCount is not read back, so the
        /// task collection starts empty.
        /// </summary>
        public static Operation FromXmlObject(XmlOperation xmlOperation)
        {
            Operation o = new Operation();
            o.Category = xmlOperation.Category;
            o.Type = xmlOperation.Type;
            o.Guid = xmlOperation.Guid.HasValue ? xmlOperation.Guid.Value : Guid.Empty;

            if (!String.IsNullOrEmpty(xmlOperation.CleanupTaskID))
            {
                o.CleanupTaskID = new Guid(xmlOperation.CleanupTaskID);
            }

            if (xmlOperation.DatabaseGuid != null)
            {
                o.DatabaseGuid = new Guid(xmlOperation.DatabaseGuid);
            }

            if (xmlOperation.ServerGuid != null)
            {
                o.ServerGuid = new Guid(xmlOperation.ServerGuid);
            }

            if (!String.IsNullOrEmpty(xmlOperation.ImportedDatabaseGuid))
            {
                o.ImportedDatabaseGuid = new Guid(xmlOperation.ImportedDatabaseGuid);
            }

            o.ServerName = xmlOperation.ServerName;

            if (xmlOperation.OperationRequest != null)
            {
                if (xmlOperation.OperationRequest.Request != null)
                {
                    o.Request = Request.FromXmlObject(xmlOperation.OperationRequest.Request);
                }
            }

            if (xmlOperation.OperationResponse != null)
            {
                if (xmlOperation.OperationResponse.Response != null)
                {
                    o.Response.InitFromXmlObject(o.Request, xmlOperation.OperationResponse.Response);
                    // Set after InitFromXmlObject so that the OperationID control goes into the
                    // loaded response.
                    o.ID = xmlOperation.ID;
                }
            }

            if (xmlOperation.InitialOperationRequest != null)
            {
                if (xmlOperation.InitialOperationRequest.Request != null)
                {
                    o.InitialRequest = Request.FromXmlObject(xmlOperation.InitialOperationRequest.Request);
                }
            }

            o.ParentID = xmlOperation.ParentID;
            o.ParentType = xmlOperation.ParentType;
            o.Initiator = xmlOperation.Initiator;
            o.Target = xmlOperation.Target;
            o.Status = xmlOperation.Status;
            o.ReadyForCleanup = xmlOperation.ReadyForCleanup;
            o.CancellationInitiator = xmlOperation.CancellationInitiator;
            o.CancellationReason = xmlOperation.CancellationReason;
            o.CancellationCause = xmlOperation.CancellationCause;

            if (xmlOperation.CreationTime != null)
                o.CreationTime = XmlConvert.ToDateTime(xmlOperation.CreationTime, XmlDateTimeSerializationMode.Utc);

            if (xmlOperation.ModificationTime != null)
                o.ModificationTime = XmlConvert.ToDateTime(xmlOperation.ModificationTime, XmlDateTimeSerializationMode.Utc);

            if (xmlOperation.ExecutionReport != null)
                o._executionReport = ExecutionReport.FromXmlObject(xmlOperation.ExecutionReport);

            if (xmlOperation.Extensions != null)
            {
                foreach (XmlOperationExtension xmlExt in xmlOperation.Extensions)
                {
                    OperationExtension ext = new OperationExtension();
                    ext.FromXmlObject(xmlExt);
                    o.Extensions.Add(ext.Name, ext);
                }
            }

            if (xmlOperation.TargetLinks != null)
            {
                o.TargetLinks = new LinkInformation[xmlOperation.TargetLinks.Length];
                xmlOperation.TargetLinks.CopyTo(o.TargetLinks, 0);
            }

            if(xmlOperation.RFIAdditionalInformation != null)
            {
                foreach(RFIAdditionalInfo info in xmlOperation.RFIAdditionalInformation)
                {
                    o.RFIAdditionalInformation.Add(info); 
                }
            }

            RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(xmlOperation.PreviousAttributes,
                o.PreviousAttributes);

            return o;
        }

        /// <summary>
        /// Matches two positive integers without leading zeros, joined by a hyphen, for example
        /// 12-345; the groups are named src and op.
        /// </summary>
        private static readonly Regex OperationIdRegex = new Regex(
            @"^(?<src>[1-9][0-9]*)-(?<op>[1-9][0-9]*)$", RegexOptions.CultureInvariant);

        /// <summary>
        /// A null ID makes Regex.Match throw ArgumentNullException. A string that does not match
        /// leaves both groups empty, so the first TryParse fails and the result is false. For a
        /// match, src must fit in Int32 and op in Int64: 12-345 gives true, while 3000000000-1
        /// fails because 3000000000 exceeds Int32.MaxValue. The pattern rules out zero and signs,
        /// so every match that parses also passes the final positivity check.
        /// </summary>
        public static bool IsValidID(string operationID)
        {
            Match m = OperationIdRegex.Match(operationID);
            if (m == null)
                return false;
            string src = m.Groups["src"].Value;
            string op = m.Groups["op"].Value;
            int srcVal;
            if (!Int32.TryParse(src, NumberStyles.None, NumberFormatInfo.InvariantInfo, out srcVal))
                return false;
            long opVal;
            if (!Int64.TryParse(op, NumberStyles.None, NumberFormatInfo.InvariantInfo, out opVal))
                return false;
            return (srcVal > 0 && opVal > 0);
        }

        /// <summary>
        /// The request, initial request, execution report, tasks and extensions are copied by
        /// calling their Clone methods, and the previous attributes through CopyTo. TargetLinks is
        /// the same array, and the RFI entries, Initiator and Target are assigned as they are.
        /// Times are copied through the backing fields, skipping the setters' conversion, since the
        /// fields already hold UTC.
        /// </summary>
        public Operation Clone()
        {
            Operation o = new Operation();
            o.ParentID = this.ParentID;
            o.ParentType = this.ParentType;
            o.Guid = this.Guid;
            o.Category = this.Category;
            o.Type = this.Type;
            o.Status = this.Status;
            o.Initiator = this.Initiator;
            o.Target = this.Target;
            o.TargetLinks = this.TargetLinks;
            if (Request != null)
                o.Request = Request.Clone();

            if (InitialRequest != null)
                o.InitialRequest = InitialRequest.Clone();

            o.CleanupTaskID = this.CleanupTaskID;
            o._creationTime = this._creationTime;
            o._modificationTime = this._modificationTime;
            o.DatabaseGuid = this.DatabaseGuid;
            o.ImportedDatabaseGuid = this.ImportedDatabaseGuid;
            o.ServerGuid = this.ServerGuid;
            o.ServerName = this.ServerName;
            o.CancellationInitiator = this.CancellationInitiator;
            o.CancellationReason = this.CancellationReason;
            o.CancellationCause = this.CancellationCause;

            if (_executionReport != null)
                o._executionReport = _executionReport.Clone();

            foreach (Task t in this._tasks)
                o._tasks.Add(t.Clone());

            foreach (OperationExtension ext in this._extensions.Values)
                o.Extensions.Add(ext.Name, ext.Clone());

            foreach (RFIAdditionalInfo info in this.RFIAdditionalInformation)
                o.RFIAdditionalInformation.Add(info);

            this.PreviousAttributes.CopyTo(o.PreviousAttributes);

            return o;
        }
    }
}
