/*
 * Defines data objects that the services layer exchanges as XML: a change history log filter, a
 * notification template preview request and response, a self-service session count, the abstract
 * Task with its notification and scheduled link kinds, notification status records and operation
 * extensions. Several types convert to and from intermediate XmlObjects types, and their string
 * forms go through the shared Request.XmlSerializer. SelfServiceCurrentInfo uses its own
 * XmlSerializer instead. Task.FromXmlObject picks the concrete task class from the runtime type of
 * the parsed object, and each concrete class copies the base fields in its own FromXmlObject and
 * ToXmlObject. Base task times are held in UTC and written with XmlConvert in UTC mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.IO;
using System.Net.Mail;
using System.Xml;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using System.Globalization;

using ActiveRoles.Common.Services.Configuration;
using ActiveRoles.Requests;

namespace ActiveRoles.Common.Services
{
    #region Retrieving service direct change history logs

    /// <summary>
    /// Names one object class for the change history log and the attributes of that class to
    /// include. An empty attribute collection is sent as no attribute list at all.
    /// </summary>
    public class ChangeHistoryLogClassFilter
    {
        /// <summary>
        /// Set once by the constructor and used as the key in
        /// ChangeHistoryLogClassFilterCollection, so it must be unique within one filter.
        /// </summary>
        readonly string _className;

        public ChangeHistoryLogClassFilter(string className)
        {
            _className = className;
        }

        public string ClassName
        {
            get { return _className; }
        }

        /// <summary>
        /// Starts empty and has no setter, so callers fill it through the Attributes getter.
        /// </summary>
        readonly ArsAttributeNameCollection _attributes = new SimpleArsAttributeNameCollection();

        public ArsAttributeNameCollection Attributes
        {
            get { return _attributes; }
        }

        /// <summary>
        /// Builds the XmlObjects form. Name is always set; Attributes is set only when at least one
        /// name is present. With attributes "cn" and "mail" the result holds a two-element array in
        /// the collection's copy order. With none, Attributes stays null.
        /// </summary>
        public XmlObjects.XmlChangeHistoryLogClassFilter ToXmlObject()
        {
            XmlObjects.XmlChangeHistoryLogClassFilter xmlObject = new XmlObjects.XmlChangeHistoryLogClassFilter();
            xmlObject.Name = _className;

            if (_attributes.Count != 0)
            {
                // Copies into a string array first so the names can be indexed; the collection is
                // only read here through CopyTo.
                string[] attributes = new string[_attributes.Count];
                _attributes.CopyTo(attributes, 0);

                xmlObject.Attributes = new XmlObjects.XmlArsAttributeName[attributes.Length];
                for (int i = 0; i < attributes.Length; i++)
                {
                    xmlObject.Attributes[i] = new XmlObjects.XmlArsAttributeName();
                    xmlObject.Attributes[i].Name = attributes[i];
                }
            }

            return xmlObject;
        }

        /// <summary>
        /// Reverses ToXmlObject. A null Attributes array yields an empty collection, so empty and
        /// missing lists both come back as no attributes. Names are added one at a time, so
        /// duplicates are handled by whatever the attribute collection's Add does.
        /// </summary>
        public static ChangeHistoryLogClassFilter FromXmlObject(XmlObjects.XmlChangeHistoryLogClassFilter xmlObject)
        {
            ChangeHistoryLogClassFilter filter = new ChangeHistoryLogClassFilter(xmlObject.Name);

            if (xmlObject.Attributes != null)
            {
                foreach (XmlObjects.XmlArsAttributeName xmlAttribute in xmlObject.Attributes)
                {
                    filter._attributes.Add(xmlAttribute.Name);
                }
            }

            return filter;
        }
    }

    /// <summary>
    /// Keyed by ClassName, so filters can be looked up by class name as well as by index, and
    /// adding a second filter with the same class name throws ArgumentException. The AllClasses
    /// flag and the item list are kept apart: turning the flag on empties the list, and inserting
    /// an item turns the flag off.
    /// </summary>
    public class ChangeHistoryLogClassFilterCollection : System.Collections.ObjectModel.KeyedCollection<string, ChangeHistoryLogClassFilter>
    {
        /// <summary>
        /// True means no class restriction; ChangeHistoryLogFilter.ToXmlObject then writes no class
        /// list.
        /// </summary>
        bool _allClasses = false;

        protected override string GetKeyForItem(ChangeHistoryLogClassFilter item)
        {
            return item.ClassName;
        }

        /// <summary>
        /// Both Add and Insert go through here, so any added filter cancels an earlier AllClasses =
        /// true. The flag is cleared before the base insert runs.
        /// </summary>
        protected override void InsertItem(int index, ChangeHistoryLogClassFilter item)
        {
            _allClasses = false;
            base.InsertItem(index, item);
        }

        /// <summary>
        /// Setting false only lowers the flag and keeps any items. Setting true drops all items
        /// through Clear, which does not go through InsertItem and so leaves the flag set.
        /// </summary>
        public bool AllClasses
        {
            get { return _allClasses; }
            set
            {
                _allClasses = value;
                if (value)
                    Clear();
            }
        }
    }

    /// <summary>
    /// Top-level filter sent to retrieve change history logs. Its only content is the class list,
    /// and AllClasses carries the difference between a missing list and an empty one.
    /// </summary>
    public class ChangeHistoryLogFilter
    {
        readonly ChangeHistoryLogClassFilterCollection _classes = new ChangeHistoryLogClassFilterCollection();

        public ChangeHistoryLogClassFilterCollection Classes
        {
            get { return _classes; }
        }

        /// <summary>
        /// Leaves Classes null when AllClasses is set; otherwise it writes an array, possibly
        /// empty, in index order. AllClasses false with no items gives a zero-length array, which
        /// FromXmlObject reads back as AllClasses false. AllClasses true gives null, which reads
        /// back as AllClasses true.
        /// </summary>
        public XmlObjects.XmlChangeHistoryLogFilter ToXmlObject()
        {
            XmlObjects.XmlChangeHistoryLogFilter xmlObject = new XmlObjects.XmlChangeHistoryLogFilter();

            if (!_classes.AllClasses)
            {
                xmlObject.Classes = new XmlObjects.XmlChangeHistoryLogClassFilter[_classes.Count];
                for (int i = 0; i < xmlObject.Classes.Length; i++)
                    xmlObject.Classes[i] = _classes[i].ToXmlObject();
            }

            return xmlObject;
        }

        public static ChangeHistoryLogFilter FromXmlObject(XmlObjects.XmlChangeHistoryLogFilter xmlObject)
        {
            ChangeHistoryLogFilter filter = new ChangeHistoryLogFilter();

            // A null array is the only case mapped to all classes; an empty array means a
            // restriction to no classes.
            if (null == xmlObject.Classes)
            {
                filter.Classes.AllClasses = true;
            }
            else
            {
                filter.Classes.AllClasses = false;
                // Each Add also keeps the flag false through InsertItem. Duplicate class names in
                // the XML make Add throw.
                foreach (XmlObjects.XmlChangeHistoryLogClassFilter xmlClass in xmlObject.Classes)
                    filter.Classes.Add(ChangeHistoryLogClassFilter.FromXmlObject(xmlClass));
            }

            return filter;
        }

        /// <summary>
        /// Produces the string form through the shared Request.XmlSerializer; FromXml is its
        /// inverse.
        /// </summary>
        public string ToXml()
        {
            return Request.XmlSerializer.Serialize(ToXmlObject());
        }

        public static ChangeHistoryLogFilter FromXml(string xml)
        {
            // Deserializes against the XmlChangeHistoryLogFilter type and then applies the
            // FromXmlObject mapping, including null Classes meaning all classes.
            return FromXmlObject(
                (XmlObjects.XmlChangeHistoryLogFilter)Request.XmlSerializer.Deserialize(
                    typeof(XmlObjects.XmlChangeHistoryLogFilter), xml));
        }
    }

    #endregion

    #region Previewing notification templates

    /// <summary>
    /// Performs preview of notification templates
    /// </summary>
    public class NotificationTemplatePreviewRequest : Request
    {
        /// <summary>
        /// Created with the request and handed out by both GetResponse and the Response property,
        /// so both give the same object for the life of the request.
        /// </summary>
        readonly NotificationTemplatePreviewResponse _response = new NotificationTemplatePreviewResponse();
        ApprovalDefinition _approvalDefinition;
        Operation _operation;
        Task _task;
        TaskCollection _operationTasks;
        /// <summary>
        /// Defaults to the approval definition preview; the other value in
        /// NotificationTemplatePreviewType is Workflow.
        /// </summary>
        string _type = NotificationTemplatePreviewType.ApprovalDefinition;
        string _format;
        bool _aprovalByLinks;
        /// <summary>
        /// Single title is on by default, while multi-body and approval by links start off.
        /// </summary>
        bool _isSingleTitle = true;
        bool _isMultiBody;
        NotificationConfiguration _notificationConfig;

        /// <summary>
        /// Internal, so outside callers obtain instances through Create. The name passed to the
        /// base matches RequestType of NotificationTemplatePreviewResponse.
        /// </summary>
        internal NotificationTemplatePreviewRequest() : base("NotificationTemplatePreview") { }

        protected sealed override Response GetResponse()
        {
            return _response;
        }

        public NotificationTemplatePreviewResponse Response
        {
            get { return _response; }
        }

        public static NotificationTemplatePreviewRequest Create()
        {
            return new NotificationTemplatePreviewRequest();
        }

        public NotificationConfiguration NotificationConfiguration
        {
            get
            {
                return _notificationConfig;
            }
            set
            {
                _notificationConfig = value;
            }
        }

        public ApprovalDefinition ApprovalDefinition
        {
            get {
                return _approvalDefinition;
            }
            set {
                _approvalDefinition = value;
            }
        }

        public string NotificationType
        {
            get { return _type; }
            set { _type = value; }
        }

        public Operation Operation
        {
            get
            {
                return _operation;
            }
            set
            {
                _operation = value;
            }
        }

        public Task Task
        {
            get
            {
                return _task;
            }
            set
            {
                _task = value;
            }
        }

        public TaskCollection OperationTasks
        {
            get
            {
                return _operationTasks;
            }
            set
            {
                _operationTasks = value;
            }
        }

        /// <summary>
        /// Returns "HTML" whenever the stored value is null or empty, so the getter never yields an
        /// empty format. Setting null or "" restores that default.
        /// </summary>
        public string Format
        {
            get
            {
                if (string.IsNullOrEmpty(_format))
                    return "HTML";

                return _format;
            }
            set
            {
                _format = value;
            }
        }

        public bool ApprovalByLinks
        {
            get
            {
                return _aprovalByLinks;
            }
            set
            {
                _aprovalByLinks = value;
            }
        }

        public bool IsSingleTitle
        {
            get
            {
                return _isSingleTitle;
            }
            set
            {
                _isSingleTitle = value;
            }
        }

        public bool IsMultiBody
        {
            get
            {
                return _isMultiBody;
            }
            set
            {
                _isMultiBody = value;
            }
        }

        public int TasksCount { get; set; }

        public Guid CurrentWorkflowTaskGuid { get; set; }

        public NotificationPreviewRequestFlags ContextFlags { get; set; }

        public bool ReportAttached { get; set; }

        public string WiUrl { get; set; }
    }

    /// <summary>
    /// Holds the string values used for NotificationTemplatePreviewRequest.NotificationType.
    /// </summary>
    public class NotificationTemplatePreviewType
    {
        public const string ApprovalDefinition = "ApprovalDefinition";
        public const string Workflow = "Workflow";
    }

    /// <summary>
    /// Result of a notification template preview. Its text fields start as null, and ErrorLine and
    /// ErrorColumn start at -1 until set.
    /// </summary>
    public class NotificationTemplatePreviewResponse : Response
    {
        string _htmlText = null;
        private int _errorLine = -1;
        private int _errorColumn = -1;
        string _replyApproveIntro = null;
        string _replyRejectIntro = null;
        string _replyEscalateIntro = null;
        string _trace = null;

        /// <summary>
        /// Same string as the request name in NotificationTemplatePreviewRequest, which ties the
        /// response to that request kind.
        /// </summary>
        public override string RequestType
        {
            get { return "NotificationTemplatePreview"; }
        }

        /// <summary>
        /// The preview response carries no controls, so one shared empty collection is returned on
        /// every call.
        /// </summary>
        public override ArsControlCollection Controls
        {
            get { return EmptyArsControlCollection.Instance; }
        }

        public string HtmlText
        {
            get { return _htmlText; }
            set { _htmlText = value; }
        }

        public string OutlookHtmlText { get; set; }

        public int ErrorLine
        {
            get { return _errorLine; }
            set { _errorLine = value; }
        }

        public int ErrorColumn
        {
            get { return _errorColumn; }
            set { _errorColumn = value; }
        }

        public string ReplyRejectIntro
        {
            get { return _replyRejectIntro; }
            set { _replyRejectIntro = value; }
        }

        public string ReplyApproveIntro
        {
            get { return _replyApproveIntro; }
            set { _replyApproveIntro = value; }
        }

        public string ReplyEscalateIntro
        {
            get { return _replyEscalateIntro; }
            set { _replyEscalateIntro = value; }
        }

        public string Trace
        {
            get { return _trace; }
            set { _trace = value; }
        }
    }

    #endregion

    #region Retrieving information about current self-service sessions
    /// <summary>
    /// Carries a request count for current self-service sessions as XML. Unlike the
    /// XmlObjects-based types, it serializes itself directly with its own XmlSerializer.
    /// </summary>
    public class SelfServiceCurrentInfo
    {

        /// <summary>
        /// Built once for this type and shared by all instances. ToXml and both FromXml overloads
        /// use it.
        /// </summary>
        static XmlSerializer _serializer = new XmlSerializer(typeof(SelfServiceCurrentInfo));

        /// <summary>
        /// Written as the requestCount attribute of the root element, not as a child element.
        /// </summary>
        [XmlAttribute("requestCount")]
        public int RequestCount;
        /// <summary>
        /// Serializes this object as XML text
        /// </summary>
        public string ToXml()
        {
            // Writes indented output without an XML declaration. The using block disposes the
            // writer so its buffered output reaches the StringBuilder before ToString runs.
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.OmitXmlDeclaration = true;
            using (XmlWriter w = XmlWriter.Create(sb, settings))
            {
                ToXml(w);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Serializes this object as XML
        /// </summary>
        /// <param name="destination">The XML writer where the resulting XML should be sent</param>
        public void ToXml(XmlWriter destination)
        {
            _serializer.Serialize(destination, this);
        }

        /// <summary>
        /// Deserializes the object from the given XML
        /// </summary>
        /// <param name="source">The XML reader to deserialize the object from</param>
        /// <returns>The object deserialized from the given XML</returns>
        public static SelfServiceCurrentInfo FromXml(XmlReader source)
        {
            return (SelfServiceCurrentInfo)_serializer.Deserialize(source);
        }

        /// <summary>
        /// Deserializes the object from the given XML string
        /// </summary>
        /// <param name="xml">The XML string to deserialize the object from</param>
        /// <returns>The object deserialized from the given XML string</returns>
        public static SelfServiceCurrentInfo FromXml(string xml)
        {
            // Wraps the string in a reader pair and delegates to the XmlReader overload. Both
            // readers are disposed after deserialization returns.
            using (StringReader sr = new StringReader(xml))
            using (XmlReader xr = XmlReader.Create(sr))
            {
                return FromXml(xr);
            }
        }
    }
    #endregion

    #region Common task types and task class
    /// <summary>
    /// Represents status of a workflow task, or a predefined operation task
    /// </summary>
    public abstract class Task
    {
        Guid _guid;
        Guid _operationGuid;

        string _id;
        /// <summary>
        /// Derived from _id by the ID setter and never set directly; 0 when the ID is not valid.
        /// </summary>
        int _integerID;

        string _status;

        /// <summary>
        /// Readonly but assigned in the copy constructor, where it takes the source's list
        /// reference. A task and its clones therefore share one action list.
        /// </summary>
        readonly IList<AvailableAction> _availableActions = new List<AvailableAction>();

        DateTime _creationTime;
        DateTime _modificationTime;
        /// <summary>
        /// Null until a completion time is set.
        /// </summary>
        DateTime? _completionTime;

        InitiatorInformation _completedBy;
        string _completionReason;

        /// <summary>
        /// Shared with clones in the same way as _availableActions.
        /// </summary>
        readonly Collection<TaskNotificationStatusRecord> _notificationStatus = new Collection<TaskNotificationStatusRecord>();

        /// <summary>
        /// Not copied by the copy constructor, so a clone starts with a null Operation.
        /// </summary>
        Operation _operation;

        /// <summary>
        /// Initializes a new instance of the <b>Task</b> class
        /// </summary>
        public Task()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <b>Task</b> class
        /// from an already existing instance
        /// </summary>
        /// <param name="source"><b>Task</b> instance to copy parameters from</param>
        protected Task(Task source)
        {
            // Copies field by field. Value-type fields and strings are independent afterwards,
            // while the two collections are the same instances as the source's.
            _guid = source._guid;
            _operationGuid = source._operationGuid;
            _id = source._id;
            _integerID = source._integerID;
            _status = source._status;
            _availableActions = source._availableActions;
            _creationTime = source._creationTime;
            _modificationTime = source._modificationTime;
            _completionTime = source._completionTime;
            _completedBy = source._completedBy;
            _completionReason = source._completionReason;
            _notificationStatus = source._notificationStatus;
        }

        /// <summary>
        /// Each concrete class returns a new instance through its protected copy constructor.
        /// </summary>
        public abstract Task Clone();

        /// <summary>
        /// Returns the case-sensible name of the workflow task implementation
        /// </summary>
        public abstract string Type
        {
            get;
        }

        /// <summary>
        /// Allowed workflow task actions
        /// </summary>
        public IList<AvailableAction> AvailableActions
        {
            get { return _availableActions; }
        }

        /// <summary>
        /// Globally unique identifier of a workflow task instance that contains this 
        /// <b>Task</b> instance
        /// </summary>
        public Guid Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }

        /// <summary>
        /// Operation GUID
        /// </summary>
        public Guid OperationGuid
        {
            get { return _operationGuid; }
            set { _operationGuid = value; }
        }

        public int IntegerID
        {
            get { return _integerID; }
        }

        /// <summary>
        /// Server-unique identifier of a workflow task that contains this <b>Task</b> instance.
        /// </summary>
        public string ID
        {
            get { return _id; }
            // Stores the text as given and derives IntegerID from the digits after the last '-'.
            // "7-42" gives IntegerID 42 when Operation.IsValidID accepts "7". "7-042", "abc" and
            // null give 0. IsValidId rejects numbers outside the Int32 range, so Convert.ToInt32
            // cannot overflow here.
            set
            {
                _id = value;
                if (IsValidId(value))
                    _integerID = Convert.ToInt32(value.Substring(value.LastIndexOf('-') + 1));
                else
                    _integerID = 0;
            }
        }

        /// <summary>
        /// Workflow task status
        /// </summary>
        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }

        /// <summary>
        /// Specifies the date and time when this instance of a workflow task was created
        /// </summary>
        public DateTime CreationTime
        {
            get { return _creationTime; }
            // Stores UTC. ToUniversalTime treats a value whose Kind is Unspecified as local time
            // and shifts it.
            set { _creationTime = value.ToUniversalTime(); }
        }

        /// <summary>
        /// Gets the local time that corresponds to the <see cref="CreationTime">CreationTime</see>
        /// property of this <b>Task</b> instance
        /// </summary>
        public DateTime LocalCreationTime
        {
            // Converts the stored UTC value to the machine's local time zone on each read.
            get { return _creationTime.ToLocalTime(); }
        }

        /// <summary>
        /// Specifies the date and time when this instance of a workflow task was last modified
        /// </summary>
        public DateTime ModificationTime
        {
            get { return _modificationTime; }
            set { _modificationTime = value.ToUniversalTime(); }
        }

        /// <summary>
        /// Gets the local time that corresponds to the <see cref="ModificationTime">ModificationTime</see>
        /// property of this <b>Task</b> instance
        /// </summary>
        public DateTime LocalModificationTime
        {
            get { return _modificationTime.ToLocalTime(); }
        }

        /// <summary>
        /// Specifies the date and time when the workflow task
        /// was moved to a state in which no further operations are possible
        /// </summary>
        public DateTime? CompletionTime
        {
            get { return _completionTime; }
            // Null stays null; any other value is converted to UTC as in CreationTime.
            set
            {
                if (value == null)
                    _completionTime = null;
                else
                    _completionTime = value.Value.ToUniversalTime();
            }
        }

        /// <summary>
        /// Gets the local time that corresponds to the <see cref="CompletionTime">CompletionTime</see>
        /// property of this <b>Task</b> instance
        /// </summary>
        public DateTime? LocalCompletionTime
        {
            get
            {
                // Null propagates; otherwise the stored UTC value is shown in local time.
                if (_completionTime == null)
                    return null;

                return _completionTime.Value.ToLocalTime();
            }
        }

        /// <summary>
        /// Specifies the identity of a person who moved the workflow task
        /// to a state in which no further operations are possible
        /// </summary>
        public InitiatorInformation CompletedBy
        {
            get { return _completedBy; }
            set { _completedBy = value; }
        }

        /// <summary>
        /// Specifies the reason for changing the workflow task status
        /// </summary>
        public string CompletionReason
        {
            get { return _completionReason; }
            set { _completionReason = value; }
        }

        /// <summary>
        /// Gets a collection of status records that were created by different notification tasks
        /// in attempt to send out notifications requested by the user
        /// </summary>
        public Collection<TaskNotificationStatusRecord> NotificationStatus
        {
            get { return _notificationStatus; }
        }

        /// <summary>
        /// Operation containing this task.
        /// </summary>
        public Operation Operation
        {
            get
            {
                return _operation;
            }
            set
            {
                _operation = value;
            }
        }

        /// <summary>
        /// The op group takes digits and dashes greedily, and the task group takes a number without
        /// a leading zero after the final dash. For "1-2-3", backtracking leaves op as "1-2" and
        /// task as "3", which agrees with the setter's LastIndexOf('-').
        /// </summary>
        static readonly Regex TaskIdRegex = new Regex(@"^(?<op>[\-0-9]*)-(?<task>[1-9][0-9]*)$",
            RegexOptions.CultureInvariant);

        /// <summary>
        /// Returns false for null, for text the pattern does not match, when Operation.IsValidID
        /// rejects the operation part, or when the task part does not parse. NumberStyles.None
        /// rejects signs and whitespace, and TryParse fails above Int32.MaxValue, as with
        /// "1-3000000000".
        /// </summary>
        public static bool IsValidId(string taskID)
        {
            if (taskID == null)
                return false;

            Match match = TaskIdRegex.Match(taskID);
            if (match == null)
                return false;

            string operationID = match.Groups["op"].Value;
            string taskIDStr = match.Groups["task"].Value;

            if (!Operation.IsValidID(operationID))
                return false;

            int taskIDInt;
            if (!Int32.TryParse(
                taskIDStr, NumberStyles.None, NumberFormatInfo.InvariantInfo, out taskIDInt))
                return false;

            return taskIDInt > 0;
        }

        /// <summary>
        /// Reconstructs a <b>Task</b> object from the given parsed XML structure
        /// </summary>
        /// <param name="o">The object representing parsed XML structure to reconstruct
        /// the <b>Task</b> object from</param>
        public static Task FromXmlObject(object o)
        {
            // Picks the concrete class from the runtime type of the parsed object, testing in this
            // order and using the first match. Any other object, including null, throws
            // InvalidOperationException.
            if (o is XmlObjects.XmlApprovalTask)
                return ApprovalTask.FromXmlObject((XmlObjects.XmlApprovalTask)o);
            if (o is XmlObjects.XmlScheduledLinkTask)
                return ScheduledLinkTask.FromXmlObject((XmlObjects.XmlScheduledLinkTask)o);
            if (o is XmlObjects.XmlWorkflowTask)
                return WorkflowTask.FromXmlObject((XmlObjects.XmlWorkflowTask)o);
            if (o is XmlObjects.XmlNotificationTask)
                return NotificationTask.FromXmlObject((XmlObjects.XmlNotificationTask)o);
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Creates a <b>Task</b> object from XML text
        /// </summary>
        /// <param name="xmlTask">The XML text to create the <b>Task</b> object from</param>
        /// <returns>The <b>Task</b> object created from the specified XML text</returns>
        public static Task FromXml(string xmlTask)
        {
            // Deserializes with the shared Request.XmlSerializer without a target type, then
            // dispatches on whatever object comes back.
            return FromXmlObject(Request.XmlSerializer.Deserialize(xmlTask));
        }

        /// <summary>
        /// Creates an XML-formatted string from the <b>Task</b> object
        /// </summary>
        /// <returns>The string created from the <b>Task</b> object</returns>
        public string ToXml()
        {
            // Calls the subclass's ToXmlObject, so the written shape follows the runtime class.
            return Request.XmlSerializer.Serialize(ToXmlObject());
        }

        /// <summary>
        /// Constructs an XML object from the <b>Task</b> object
        /// </summary>
        /// <returns>The XML object constructed from the <b>Task</b> object</returns>
        public abstract object ToXmlObject();
    }

    /// <summary>
    /// Adds an ApprovalDefinition and a workflow task GUID to the base task fields.
    /// </summary>
    public class NotificationTask : Task
    {
        ApprovalDefinition _definition;
        Guid _workflowTaskID;

        /// <summary>
        /// Initializes a new instance of the <b>NotificationTask</b> class from an already existing instance
        /// </summary>
        /// <param name="source"><b>NotificationTask</b> instance to copy parameters from</param>
        protected NotificationTask(NotificationTask source)
            : base(source)
        {
            // Copies the two subclass fields after the base constructor has copied the shared
            // fields.
            _definition = source.Definition;
            _workflowTaskID = source.WorkflowTaskID;
        }

        /// <summary>
        /// Initializes a new instance of the <b>NotificationTask</b> class
        /// </summary>
        public NotificationTask()
        {
        }

        public override string Type
        {
            get { return "NotificationTask"; }
        }

        public ApprovalDefinition Definition
        {
            get { return _definition; }
            set { _definition = value; }
        }

        public Guid WorkflowTaskID
        {
            get { return _workflowTaskID; }
            set { _workflowTaskID = value; }
        }

        /// <summary>
        /// Checks each optional string for null and, when it is missing, leaves the default:
        /// Guid.Empty, DateTime.MinValue or null. ID and Status are assigned even when null, and a
        /// null ID gives IntegerID 0. GUID strings go through new Guid, which throws
        /// FormatException on malformed text. Times are parsed as UTC.
        /// </summary>
        public static NotificationTask FromXmlObject(XmlObjects.XmlNotificationTask o)
        {
            NotificationTask task = new NotificationTask();

            if (o.Guid != null)
                task.Guid = new Guid(o.Guid);
            if (o.OperationGuid != null)
                task.OperationGuid = new Guid(o.OperationGuid);
            task.ID = o.ID;
            task.Status = o.Status;
            if (o.CreationTime != null)
                task.CreationTime = XmlConvert.ToDateTime(o.CreationTime, XmlDateTimeSerializationMode.Utc);
            if (o.ModificationTime != null)
                task.ModificationTime = XmlConvert.ToDateTime(o.ModificationTime, XmlDateTimeSerializationMode.Utc);
            if (o.CompletionTime != null)
                task.CompletionTime = XmlConvert.ToDateTime(o.CompletionTime, XmlDateTimeSerializationMode.Utc);
            task.CompletedBy = o.CompletedBy;
            task.CompletionReason = o.CompletionReason;
            // The definition travels as an XML string inside the object and is rebuilt by
            // ApprovalDefinition.FromXml.
            if (o.Definition != null)
                task.Definition = ApprovalDefinition.FromXml(o.Definition);
            if (o.WorkflowTaskID != null)
                task.WorkflowTaskID = new Guid(o.WorkflowTaskID);

            // ToXmlObject leaves this array null when there are no records, so null here means an
            // empty collection.
            if (null != o.NotificationStatus)
            {
                foreach (XmlObjects.XmlTaskNotificationStatusRecord record in o.NotificationStatus)
                    task.NotificationStatus.Add(TaskNotificationStatusRecord.FromXmlObject(record));
            }

            return task;
        }

        #region Overriden Task members
        /// <summary>
        /// Writes every GUID as a string, including Guid.Empty and WorkflowTaskID, so FromXmlObject
        /// finds them present after a round trip. CreationTime and ModificationTime are always
        /// written. CompletionTime, Definition and NotificationStatus are written only when
        /// present. Type carries the string "NotificationTask".
        /// </summary>
        public override object ToXmlObject()
        {
            XmlObjects.XmlNotificationTask o = new XmlObjects.XmlNotificationTask();

            o.Guid = Guid.ToString();
            o.OperationGuid = OperationGuid.ToString();
            o.ID = ID;
            o.Status = Status;
            o.Type = Type;
            if (Definition != null)
                o.Definition = Definition.ToXml();
            o.WorkflowTaskID = WorkflowTaskID.ToString();
            // Once set, CreationTime holds a UTC-kind value, so Utc mode writes it without a
            // further shift.
            o.CreationTime = XmlConvert.ToString(CreationTime, XmlDateTimeSerializationMode.Utc);
            o.ModificationTime = XmlConvert.ToString(ModificationTime, XmlDateTimeSerializationMode.Utc);
            if (CompletionTime != null)
                o.CompletionTime = XmlConvert.ToString(CompletionTime.Value, XmlDateTimeSerializationMode.Utc);
            o.CompletedBy = CompletedBy;
            o.CompletionReason = CompletionReason;

            // Copies records in collection order. An empty collection leaves the XML array null,
            // which matches the null check in FromXmlObject.
            if (NotificationStatus.Count > 0)
            {
                o.NotificationStatus = new XmlObjects.XmlTaskNotificationStatusRecord[NotificationStatus.Count];
                int i = 0;
                foreach (TaskNotificationStatusRecord record in NotificationStatus)
                    o.NotificationStatus[i++] = record.ToXmlObject();
            }

            return o;
        }

        /// <summary>
        /// Uses the copy constructor, so the clone shares the base task's action and notification
        /// status lists.
        /// </summary>
        public override Task Clone()
        {
            return new NotificationTask(this);
        }
        #endregion
    }

    /// <summary>
    /// Adds member and group object information, optional start and end times and a server GUID to
    /// the base task fields.
    /// </summary>
    public class ScheduledLinkTask : Task
    {
        ObjectInformation _memberInfo;
        ObjectInformation _groupInfo;
        DateTime? _startTime;
        DateTime? _endTime;
        Guid _serverGuid;

        /// <summary>
        /// Initializes a new instance of the <b>ScheduledLinkTask</b> class
        /// </summary>
        public ScheduledLinkTask()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <b>ScheduledLinkTask</b> class from an already existing instance
        /// </summary>
        /// <param name="source"><b>ScheduledLinkTask</b> instance to copy parameters from</param>
        protected ScheduledLinkTask(ScheduledLinkTask source)
            : base(source)
        {
            // Copies through the property setters, which store the values unchanged. Unlike the
            // base times, StartTime and EndTime keep their Kind.
            MemberInfo = source.MemberInfo;
            GroupInfo = source.GroupInfo;
            StartTime = source.StartTime;
            EndTime = source.EndTime;
            ServerGuid = source.ServerGuid;
        }

        public override string Type
        {
            get { return "ScheduledLinkTask"; }
        }

        public ObjectInformation MemberInfo
        {
            get { return _memberInfo; }
            set { _memberInfo = value; }
        }

        public ObjectInformation GroupInfo
        {
            get { return _groupInfo; }
            set { _groupInfo = value; }
        }

        /// <summary>
        /// Stored as given, without the UTC conversion the base time setters apply; conversion
        /// happens only when ToXmlObject formats the value.
        /// </summary>
        public DateTime? StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        public DateTime? EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        public Guid ServerGuid
        {
            get { return _serverGuid; }
            set { _serverGuid = value; }
        }

        #region Overriden Task members
        public override Task Clone()
        {
            return new ScheduledLinkTask(this);
        }

        /// <summary>
        /// Requires MemberInfo and GroupInfo to be set, because both are dereferenced to choose the
        /// IDs; a null in either raises NullReferenceException.
        /// </summary>
        public override object ToXmlObject()
        {
            XmlObjects.XmlScheduledLinkTask xmlObject = new XmlObjects.XmlScheduledLinkTask();

            xmlObject.Guid = Guid.ToString();
            xmlObject.OperationGuid = OperationGuid.ToString();
            xmlObject.ID = ID;
            xmlObject.Status = Status;
            xmlObject.Type = Type;
            xmlObject.CreationTime = XmlConvert.ToString(CreationTime, XmlDateTimeSerializationMode.Utc);
            xmlObject.ModificationTime = XmlConvert.ToString(ModificationTime, XmlDateTimeSerializationMode.Utc);
            if (CompletionTime != null)
                xmlObject.CompletionTime = XmlConvert.ToString(CompletionTime.Value, XmlDateTimeSerializationMode.Utc);
            xmlObject.CompletedBy = CompletedBy;
            xmlObject.CompletionReason = CompletionReason;
            xmlObject.MemberInfo = MemberInfo;
            xmlObject.GroupInfo = GroupInfo;
            xmlObject.ServerGuid = ServerGuid;

            // Uses the SID string as the member identifier and falls back to the GUID string when
            // ObjectSid is null. GroupID follows the same rule.
            if (MemberInfo.ObjectSid != null)
                xmlObject.MemberID = MemberInfo.ObjectSidString;
            else
                xmlObject.MemberID = MemberInfo.ObjectGuidString;

            if (GroupInfo.ObjectSid != null)
                xmlObject.GroupID = GroupInfo.ObjectSidString;
            else
                xmlObject.GroupID = GroupInfo.ObjectGuidString;

            // XmlDateTimeSerializationMode.Utc converts local values to UTC while formatting and
            // treats Unspecified as local, so a StartTime set without a Kind is shifted by the
            // local offset.
            if (StartTime != null)
                xmlObject.StartTime = XmlConvert.ToString(StartTime.Value, XmlDateTimeSerializationMode.Utc);

            if (EndTime != null)
                xmlObject.EndTime = XmlConvert.ToString(EndTime.Value, XmlDateTimeSerializationMode.Utc);

            return xmlObject;
        }

        /// <summary>
        /// Mirrors NotificationTask.FromXmlObject for the base fields. MemberInfo and GroupInfo are
        /// taken from the XML object and left null when absent. MemberID and GroupID are not read
        /// back, because ToXmlObject derives them from those two. ServerGuid is copied as a value.
        /// </summary>
        public static ScheduledLinkTask FromXmlObject(XmlObjects.XmlScheduledLinkTask o)
        {
            ScheduledLinkTask task = new ScheduledLinkTask();

            if (o.Guid != null)
                task.Guid = new Guid(o.Guid);
            if (o.OperationGuid != null)
                task.OperationGuid = new Guid(o.OperationGuid);
            task.ID = o.ID;
            task.Status = o.Status;
            if (o.CreationTime != null)
                task.CreationTime = XmlConvert.ToDateTime(o.CreationTime, XmlDateTimeSerializationMode.Utc);
            if (o.ModificationTime != null)
                task.ModificationTime = XmlConvert.ToDateTime(o.ModificationTime, XmlDateTimeSerializationMode.Utc);
            if (o.CompletionTime != null)
                task.CompletionTime = XmlConvert.ToDateTime(o.CompletionTime, XmlDateTimeSerializationMode.Utc);
            task.CompletedBy = o.CompletedBy;
            task.CompletionReason = o.CompletionReason;
            if (o.MemberInfo != null)
                task.MemberInfo = o.MemberInfo;
            if (o.GroupInfo != null)
                task.GroupInfo = o.GroupInfo;
            task.ServerGuid = o.ServerGuid;

            // Parsed values come back with UTC Kind, so after a round trip these times are in UTC
            // even if they were set as local.
            if (o.StartTime != null)
                task.StartTime = XmlConvert.ToDateTime(o.StartTime, XmlDateTimeSerializationMode.Utc);

            if (o.EndTime != null)
                task.EndTime = XmlConvert.ToDateTime(o.EndTime, XmlDateTimeSerializationMode.Utc);

            return task;
        }
        #endregion
    }

    /// <summary>
    /// Represents status of a notification sent out by a workflow
    /// </summary>
    public class TaskNotificationStatusRecord
    {
        Guid _notificationConfigGuid;

        /// <summary>
        /// These three readonly collections are filled either one address at a time through
        /// AddRecipientAddress or in bulk by FromXmlObject.
        /// </summary>
        readonly MailAddressCollection _addresses = new MailAddressCollection();
        readonly MailAddressCollection _ccAddresses = new MailAddressCollection();
        readonly MailAddressCollection _bccAddresses = new MailAddressCollection();

        /// <summary>
        /// GUID of the notification definition object that the notification
        /// was based on
        /// </summary>
        public Guid NotificationConfigGuid
        {
            get { return _notificationConfigGuid; }
            set { _notificationConfigGuid = value; }
        }

        /// <summary>
        /// Collection of email addresses where the notification is sent to
        /// </summary>
        public MailAddressCollection Addresses
        {
            get { return _addresses; }
        }

        /// <summary>
        /// Collection of email addresses where the CC notificaitons are sent to
        /// </summary>
        public MailAddressCollection CcAddresses
        {
            get { return _ccAddresses; }
        }

        /// <summary>
        /// Collection of email addresses where the BCC notificaitons are sent to
        /// </summary>
        public MailAddressCollection BccAddresses
        {
            get { return _bccAddresses; }
        }

        /// <summary>
        /// Adds recipient email address to the notification record
        /// </summary>
        public void AddRecipientAddress(int mailAddressType, MailAddress address)
        {
            // The int is compared with MailAddressTypes values. Any unknown type drops the address
            // without a sign.
            switch (mailAddressType)
            {
                case MailAddressTypes.To:
                    Addresses.Add(address);
                    break;
                case MailAddressTypes.Cc:
                    CcAddresses.Add(address);
                    break;
                case MailAddressTypes.Bcc:
                    BccAddresses.Add(address);
                    break;
                default:
                    break;
            }
        }

        string _event;

        /// <summary>
        /// Gets or sets the notification event that caused the notification to be sent out
        /// </summary>
        public string Event
        {
            get { return _event; }
            set { _event = value; }
        }

        string _lastError;

        /// <summary>
        /// Gets or sets the error message related to an attempt to send the notification
        /// </summary>
        public string LastError
        {
            get { return _lastError; }
            set { _lastError = value; }
        }

        int _scheduleSendCount;

        /// <summary>
        /// Gets or sets the number of attemps that were made to send the notification
        /// </summary>
        public int ScheduleSendCount
        {
            get { return _scheduleSendCount; }
            set { _scheduleSendCount = value; }
        }

        bool _delayedSendPending;

        /// <summary>
        /// Flag indicating a delayed send-out of the notification
        /// </summary>
        public bool DelayedSendPending
        {
            get { return _delayedSendPending; }
            set { _delayedSendPending = value; }
        }

        bool _active;

        /// <summary>
        /// Indicates whether the notification record is an active one.
        /// </summary>
        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        /// <summary>
        /// Copies the scalar fields directly and turns each address collection into an array
        /// through ArsMailMessage. To, CC and BCC recipients stay in separate arrays.
        /// </summary>
        public XmlObjects.XmlTaskNotificationStatusRecord ToXmlObject()
        {
            return new XmlObjects.XmlTaskNotificationStatusRecord
            {
                Active = _active,
                DelayedSendPending = _delayedSendPending,
                Event = _event,
                LastError = _lastError,
                NotificationConfigGuid = _notificationConfigGuid,
                ScheduleSendCount = _scheduleSendCount,

                Addresses = ArsMailMessage.MailAddressCollectionToXmlMailAddressArray(Addresses),
                CcAddresses = ArsMailMessage.MailAddressCollectionToXmlMailAddressArray(CcAddresses),
                BccAddresses = ArsMailMessage.MailAddressCollectionToXmlMailAddressArray(BccAddresses),
            };
        }

        /// <summary>
        /// Fills the new record's own readonly collections in place instead of replacing them,
        /// because readonly fields cannot be reassigned outside a constructor; this is why the
        /// helper takes the target collection.
        /// </summary>
        public static TaskNotificationStatusRecord FromXmlObject(XmlObjects.XmlTaskNotificationStatusRecord xmlObj)
        {
            TaskNotificationStatusRecord record = new TaskNotificationStatusRecord();

            record._active = xmlObj.Active;
            record._delayedSendPending = xmlObj.DelayedSendPending;
            record._event = xmlObj.Event;
            record._lastError = xmlObj.LastError;
            record._notificationConfigGuid = xmlObj.NotificationConfigGuid;
            record._scheduleSendCount = xmlObj.ScheduleSendCount;
            ArsMailMessage.XmlMailAddressArrayToMailAddressCollection(xmlObj.Addresses, record._addresses);
            ArsMailMessage.XmlMailAddressArrayToMailAddressCollection(xmlObj.CcAddresses, record._ccAddresses);
            ArsMailMessage.XmlMailAddressArrayToMailAddressCollection(xmlObj.BccAddresses, record._bccAddresses);

            return record;
        }
    }
    #endregion

    #region Operation extensions support
    /// <summary>
    /// Named extension payload on an operation. Data holds either an object that
    /// Request.XmlSerializer handles or a raw XmlDocument when the serializer does not recognise
    /// the XML.
    /// </summary>
    public class OperationExtension
    {
        string _name;
        object _data;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public object Data
        {
            get { return _data; }
            set { _data = value; }
        }

        /// <summary>
        /// Replaces Name and Data in place. If the serializer reports that it can deserialize the
        /// document, the XML is taken as text through OuterXml and read into an object. Otherwise
        /// the XmlDocument itself becomes Data.
        /// </summary>
        public void FromXmlObject(XmlObjects.XmlOperationExtension o)
        {
            Name = o.Name;

            if (Request.XmlSerializer.CanDeserializeDocument(o.XmlData))
            {
                using (StringReader reader = new StringReader(o.XmlData.OuterXml))
                using (XmlTextReader textReader = new XmlTextReader(reader))
                {
                    _data = Request.XmlSerializer.Deserialize(textReader);
                }    
            }
            else
            {
                _data = o.XmlData;
            }
        }

        /// <summary>
        /// Handles three cases. XmlDocument data is passed on as the same document. Null data
        /// leaves XmlData unset. Any other object is serialized into a new XmlDocument, and an
        /// object the serializer cannot handle throws InvalidOperationException.
        /// </summary>
        public XmlObjects.XmlOperationExtension ToXmlObject()
        {
            XmlObjects.XmlOperationExtension o = new XmlObjects.XmlOperationExtension();

            o.Name = Name;
            if (_data is XmlDocument)
            {
                o.XmlData = (XmlDocument)_data;
            }
            else if (_data != null)
            {
                if (!Request.XmlSerializer.CanSerializeObject(_data))
                    throw new InvalidOperationException();

                o.XmlData = new XmlDocument();

                // AppendChild returns a writer whose output is added to the document when the
                // writer is closed, so the using block must end before o is returned.
                using (XmlWriter xmlWriter = o.XmlData.CreateNavigator().AppendChild())
                {
                    Request.XmlSerializer.Serialize(Data, xmlWriter);
                }
            }

            return o;
        }

        /// <summary>
        /// Copies by a full round trip through ToXmlObject and FromXmlObject. Data the serializer
        /// handles comes back as a newly deserialized object, while XmlDocument data it does not
        /// recognise stays the same document instance in both copies.
        /// </summary>
        public OperationExtension Clone()
        {
            OperationExtension clone = new OperationExtension();
            clone.FromXmlObject(ToXmlObject());
            return clone;
        }
    }
    #endregion
}
