/*
 * Defines XML shapes for workflow parameters: parameter definitions with default and possible
 * values, value entries with raw and encrypted text, run-time parameter definitions and values,
 * and a collection root for each. Definition and run-definition classes share name, syntax,
 * display, multi-valued, required and picker settings through an abstract base. Every list
 * property is get-only over a readonly field created with the instance, so a new object never has
 * a null list and XmlSerializer adds read items into the existing list. The run-definition
 * collection also carries an error flag and message beside its items.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    [XmlRoot("ParameterDefinition", Namespace = "urn:schemas-quest-com:ActiveRolesServer:WorkflowParameters")]
    public class XmlWorkflowParameterDefinition : XmlWorkflowParameterDefinitionBase
    {
        /// <summary>
        /// Written as the runtime attribute; when absent on read it keeps the bool default of
        /// false.
        /// </summary>
        [XmlAttribute("runtime")]
        public bool Runtime { get; set; }

        [XmlElement("DefaultValue")]
        public XmlWorkflowParameterValueDefinition DefaultValue { get; set; }

        /// <summary>
        /// Possible values use the same value-definition shape as the default, so they too can be
        /// marked as script-sourced with a script GUID and function name.
        /// </summary>
        [XmlElement("PossibleValues")]
        public XmlWorkflowParameterValueDefinition PossibleValues { get; set; }


    }



    [XmlRoot("ParameterDefinitions", Namespace = "urn:schemas-quest-com:ActiveRolesServer:WorkflowParameters")]
    public class XmlWorkflowParameterDefinitionCollection
    {
        /// <summary>
        /// XmlElement on a list makes each entry a direct ParameterDefinition child with no
        /// wrapping element.
        /// </summary>
        [XmlElement("ParameterDefinition")]
        public List<XmlWorkflowParameterDefinition> Parameters
        {
            get { return _values; }
        }
        readonly List<XmlWorkflowParameterDefinition> _values =
            new List<XmlWorkflowParameterDefinition>();

    }




    /// <summary>
    /// This root has no Namespace, unlike the definition classes, so as a document root its element
    /// is unqualified.
    /// </summary>
    [XmlRoot("WorkflowParameterValue")]
    public class XmlWorkflowParameterValue
    {
        [XmlElement("RawValue")]
        public string Value { get; set; }

        [XmlElement("EncryptedValue")]
        public string EncryptedValue { get; set; }

        [XmlAttribute("isEncrypted")]
        public bool IsEncrypted { get; set; }
    }

    [XmlRoot("ParameterValueDefinition")]
    public class XmlWorkflowParameterValueDefinition
    {
        [XmlAttribute("isScript")]
        public bool IsScriptSource { get; set; }

        [XmlElement("ScriptGuid")]
        public Guid? ScriptGuid { get; set; }

        [XmlAttribute("function")]
        public string Function { get; set; }

        /// <summary>
        /// Wrapped in a Values element of Value children, unlike the collection roots whose items
        /// sit directly under the root.
        /// </summary>
        [XmlArray("Values")]
        [XmlArrayItem("Value")]
        public List<XmlWorkflowParameterValue> Values
        {
            get { return _values; }
        }
        readonly List<XmlWorkflowParameterValue> _values =
            new List<XmlWorkflowParameterValue>();
    }




    [XmlRoot("RunParameterDefinition", Namespace = "urn:schemas-quest-com:ActiveRolesServer:WorkflowParameters")]
    public class XmlWorkflowRunParameterDefinition : XmlWorkflowParameterDefinitionBase
    {
        /// <summary>
        /// Here possible values are a plain value list rather than a value definition, so a run
        /// definition holds concrete values only.
        /// </summary>
        [XmlArray("Values")]
        [XmlArrayItem("Value")]
        public List<XmlWorkflowParameterValue> Values
        {
            get { return _values; }
        }
        readonly List<XmlWorkflowParameterValue> _values =
            new List<XmlWorkflowParameterValue>();

        [XmlArray("PossibleValues")]
        [XmlArrayItem("Value")]
        public List<XmlWorkflowParameterValue> PossibleValues
        {
            get { return _possibleValues; }
        }
        readonly List<XmlWorkflowParameterValue> _possibleValues =
            new List<XmlWorkflowParameterValue>();
    }

    [XmlRoot("RunParameterDefinitions", Namespace = "urn:schemas-quest-com:ActiveRolesServer:WorkflowParameters")]
    public class XmlWorkflowRunParameterDefinitionCollection
    {
        [XmlElement("RunParameterDefinition")]
        public List<XmlWorkflowRunParameterDefinition> Parameters
        {
            get { return _values; }
        }
        readonly List<XmlWorkflowRunParameterDefinition> _values =
            new List<XmlWorkflowRunParameterDefinition>();

        /// <summary>
        /// The error flag and message are serialized with the parameter list, as an attribute and
        /// an element on the same root.
        /// </summary>
        [XmlAttribute("isError")]
        public bool IsError { get; set; }

        [XmlElement("ErrorMessage")]
        public string ErrorMessage { get; set; }
    }

    [XmlRoot("RunParameterValue", Namespace = "urn:schemas-quest-com:ActiveRolesServer:WorkflowParameters")]
    public class XmlWorkflowRunParameterValue
    {
        /// <summary>
        /// Name and syntax are declared here directly because this class has no base to inherit
        /// them from.
        /// </summary>
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("syntax")]
        public string Syntax { get; set; }

        [XmlArrayItem("Value")]
        [XmlArray("Values")]
        public List<XmlWorkflowParameterValue> Values
        {
            get { return _values; }
        }
        readonly List<XmlWorkflowParameterValue> _values =
            new List<XmlWorkflowParameterValue>();
    }

    [XmlRoot("RunParameterValues", Namespace = "urn:schemas-quest-com:ActiveRolesServer:WorkflowParameters")]
    public class XmlWorkflowRunParameterValueCollection
    {
        [XmlElement("RunParameterValue")]
        public List<XmlWorkflowRunParameterValue> Values
        {
            get { return _values; }
        }
        readonly List<XmlWorkflowRunParameterValue> _values =
            new List<XmlWorkflowRunParameterValue>();
    }

    /// <summary>
    /// Abstract, so only the definition and run-definition subclasses are instantiated; each
    /// inherits these attributes and elements.
    /// </summary>
    public abstract class XmlWorkflowParameterDefinitionBase
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlElement("Description")]
        public string Description { get; set; }

        [XmlElement("DisplayName")]
        public string DisplayName { get; set; }

        [XmlAttribute("syntax")]
        public string Syntax { get; set; }

        [XmlAttribute("multiValued")]
        public bool MultiValued { get; set; }

        [XmlAttribute("required")]
        public bool Required { get; set; }

        [XmlElement("CustomPicker")]
        public string CustomPicker { get; set; }

        [XmlElement("CustomPickerInitInfo")]
        public string CustomPickerInitInfo { get; set; }
    }

}
