using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using XmlObjects = ActiveRoles.XmlObjects;

namespace ActiveRoles.XmlObjects
{
  /// <summary>
  /// XmlSerializable version of the ActiveRoles.Common.Services.ArWorkflowData class.
  /// </summary>
  [XmlRoot("ArWorkflowData", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
  public class XmlArWorkflowData
  {
    /// <summary>
    /// The collections are read-only and built once; XmlSerializer fills them through their
    /// getters, which is why they have no setters.
    /// </summary>
    readonly List<XmlObjects.XmlWorkflowParameterDefinition> _parameters =
      new List<XmlWorkflowParameterDefinition>();
    readonly List<XmlObjects.XmlArActivityData> _activities =
      new List<XmlArActivityData>();
    readonly List<XmlObjects.XmlArActivityMapEntry> _map =
      new List<XmlArActivityMapEntry>();
    readonly List<XmlObjects.XmlSavedObjectProperties> _savedObjectProperties =
      new List<XmlSavedObjectProperties>();

    /// <summary>
    /// Name of the work flow this object represents.
    /// </summary>
    [XmlElement("WorkflowName")]
    public string WorkflowName;

    /// <summary>
    /// Name of the root activity of the workflow.
    /// </summary>
    [XmlElement("RootActivity")]
    public string RootActivity;

    /// <summary>
    /// Indicates whether the workflow is initialized.
    /// </summary>
    [XmlAttribute("initialized")]
    public bool Initialized { get; set; }

    /// <summary>
    /// Contains parameter name parameter type definitions.
    /// </summary>
    [XmlArrayItem("ParameterDefinition")]
    [XmlArray("WorkflowParameters")]
    public List<XmlWorkflowParameterDefinition> Parameters
    {
      get { return _parameters; }
    }


    /// <summary>
    /// Contains information about workflow activities executed
    /// within a workflow instance.
    /// </summary>
    [XmlArray("ActivitesData")]
    [XmlArrayItem("ActivityData")]
    public List<XmlArActivityData> Activities
    {
      get { return _activities; }
    }

    [XmlArray("ActivityNameMap")]
    [XmlArrayItem("ActivityNameMapEntry")]
    public List<XmlArActivityMapEntry> ActivityMap
    {
      get { return _map; }
    }


    /// <summary>
    /// Type of the workflow (presentation, progress, etc..)
    /// </summary>
    [XmlElement("WorkflowType")]
    public ActiveRoles.Common.Services.ArsWorkflowType WorkflowType;

    /// <summary>
    /// State of the workflow.
    /// </summary>
    [XmlElement("WorkflowState")]
    public ActiveRoles.Common.Services.ArWorkflowState State;

    [XmlArray("SavedObjectsProperties")]
    [XmlArrayItem("SavedObjectProperties")]
    public List<XmlSavedObjectProperties> SavedObjectProperties
    {
      get { return _savedObjectProperties; }
    }

    /// <summary>
    /// Left null when there are no variables, so the element is left out of the output.
    /// </summary>
    [XmlArray("SavedScriptVariables")]
    [XmlArrayItem("Variable")]
    public XmlSavedScriptVariable[] SavedScriptVariables;
  }


  /// <summary>XmlSerializable version of a script variable saved by the workflow.</summary>
  public class XmlSavedScriptVariable
  {
    [XmlAttribute("name")]
    public string Name;
    [XmlElement("Value")]
    public string Value;
  }

  public class XmlArActivityMapEntry
  {
    [XmlAttribute("qualifiedName")]
    public string ActivityQualifiedName;

    [XmlElement("DisplayName")]
    public string ActivityDisplayName;
  }

  /// <summary>XmlSerializable version of the Activities.ArsSaveObjectPropertiesActivity class.</summary>
  public class XmlSavedObjectProperties
  {
    [XmlAttribute("activityName")]
    public string ActivityName;
    [XmlElement("Properties")]
    public XmlArsAttribute[] Properties;
  }
}
