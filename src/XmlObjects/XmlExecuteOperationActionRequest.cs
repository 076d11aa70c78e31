using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    /// <summary>
    /// Specifies execute operation action Request type.
    /// </summary>
    [XmlRoot( "ExecuteOperationActionRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer" )]
    public class XmlExecuteOperationActionRequest : IXmlObjectRequestType
    {
        /// <summary>
        /// ID of the operation.
        /// </summary>
        [XmlAttribute("operationID")]
        public string OperationID;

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
        /// Appropriated Request Type
        /// </summary>
        public string RequestType
        {
            // This name is constant and has only a getter, so it is left out of the XML and must
            // stay different from the task action name so the two requests can be told apart.
            get { return "ExecuteOperationAction"; }
        }
    }

    /// <summary>
    /// Value is written as element text rather than an attribute, so a parameter looks like
    /// &lt;Parameter name="n"&gt;text&lt;/Parameter&gt;; a null Value gives an empty element.
    /// </summary>
    public class XmlActionParameter
    {
        /// <summary>
        /// Parameter name
        /// </summary>
        [XmlAttribute("name")]
        public string Name;

        /// <summary>
        /// Parameter value
        /// </summary>
        [XmlText]
        public string Value;
    }
}
