using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    /// <summary>
    /// Specifies execute task action Request type.
    /// </summary>
    [XmlRoot( "ExecuteTaskActionRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer" )]
    public class XmlExecuteTaskActionRequest : IXmlObjectRequestType
    {
        /// <summary>
        /// ID of the task.
        /// </summary>
        [XmlAttribute("taskID")]
        public string TaskID;

        /// <summary>
        /// Task action name.
        /// </summary>
        [XmlAttribute("action")]
        public string Action;

        /// <summary>
        /// To define action parameters.
        /// </summary>
        [XmlArrayItem("Parameter")]
        [XmlArray("Parameters")]
        public XmlActionParameter[] Parameters;

        /// <summary>
        /// To define action attributes
        /// </summary>
        [XmlArray("Attributes")]
        [XmlArrayItem("Attribute")]
        public XmlArsAttribute[] Attributes;

        /// <summary>
        /// Appropriated Request Type
        /// </summary>
        public string RequestType
        {
            // This name is fixed for every instance and has no setter, so the serializer does not
            // read or write it; it only identifies the request kind through IXmlObjectRequestType.
            get { return "ExecuteTaskAction"; }
        }
    }
}
