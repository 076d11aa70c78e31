/*
 * Holds one workflow activity's data in a form XmlSerializer can read and write; inside
 * XmlArWorkflowData these items are named ActivityData, and the ArActivityData root name applies
 * only when serialized alone.
 */
using System.Xml;
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    /// <summary>
    /// The namespace is the same one that XmlArWorkflowData declares.
    /// </summary>
    [XmlRoot("ArActivityData", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlArActivityData
    {
        [XmlAttribute("name")]
        public string Name;

        [XmlAttribute("id")]
        public string Id;

        /// <summary>
        /// Execution result and completion cause are written as plain integers, not named values.
        /// </summary>
        [XmlElement("executionResult")]
        public int ExecutionResult;

        [XmlElement("completionCause")]
        public int CompletionCause;

        [XmlArray("Properties")]
        [XmlArrayItem("Property")]
        public XmlUnifiedProperty[] Properties;
    }
}
