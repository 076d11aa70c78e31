/*
 * Models workflow parameter definitions and converts them to and from
 * XmlWorkflowParameterDefinition objects, and from there to XML strings through the shared Request
 * serializer. The base class holds the eight descriptive fields and copies them in CopyTo.
 * WorkflowParameterDefinition adds Runtime plus default and possible values, which
 * WorkflowParametersSerializationHelper converts using the parameter's Syntax. The collection keys
 * each definition by Name, and FromXmlObject rebuilds it one entry at a time.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;

using ActiveRoles.XmlObjects;


namespace ActiveRoles.Common.Services.Configuration
{
  #region Workflow Parameter Definition

  public abstract class WorkflowParameterDefinitionBase
  {
    public string Name { get; set; }
    public string Description { get; set; }
    public string DisplayName { get; set; }
    public string Syntax { get; set; }
    public bool Required { get; set; }
    public bool MultiValued { get; set; }
    public string CustomPicker { get; set; }
    public string CustomPickerInitInfo { get; set; }

    /// <summary>
    /// Copies the eight shared fields to another definition; Clone calls it first and then copies
    /// its own members. A null target throws ArgumentNullException.
    /// </summary>
    protected void CopyTo(WorkflowParameterDefinitionBase target)
    {
      if (target == null)
        throw new ArgumentNullException("target");

      target.Name = Name;
      target.DisplayName = DisplayName;
      target.Description = Description;
      target.Syntax = Syntax;
      target.Required = Required;
      target.MultiValued = MultiValued;
      target.CustomPicker = CustomPicker;
      target.CustomPickerInitInfo = CustomPickerInitInfo;
    }
  }

  public class WorkflowParameterDefinition : WorkflowParameterDefinitionBase
  {
    public bool Runtime { get; set; }
    public WorkflowParameterValueDefinition DefaultValue { get; set; }
    public WorkflowParameterValueDefinition PossibleValues { get; set; }

    /// <summary>
    /// Copies the base fields through CopyTo, then Runtime, and calls Clone on each non-null value
    /// definition instead of sharing the reference.
    /// </summary>
    public WorkflowParameterDefinition Clone()
    {
      var clone = new WorkflowParameterDefinition();
      CopyTo(clone);
      clone.Runtime = Runtime;

      if (DefaultValue != null)
        clone.DefaultValue = DefaultValue.Clone();

      if (PossibleValues != null)
        clone.PossibleValues = PossibleValues.Clone();

      return clone;
    }

    /// <summary>
    /// Maps field by field; value definitions are converted only when present, and each is passed
    /// together with this parameter's Syntax.
    /// </summary>
    public XmlWorkflowParameterDefinition ToXmlObject()
    {
      var result = new XmlWorkflowParameterDefinition();
      result.Name = this.Name;
      result.DisplayName = this.DisplayName;
      result.Description = this.Description;
      result.Syntax = this.Syntax;
      result.Required = this.Required;
      result.MultiValued = this.MultiValued;
      result.Runtime = this.Runtime;
      result.CustomPicker = this.CustomPicker;
      result.CustomPickerInitInfo = this.CustomPickerInitInfo;

      if (this.DefaultValue != null)
        result.DefaultValue = WorkflowParametersSerializationHelper.ConvertWorkflowParameterValueDefinitionToXmlObject(this.DefaultValue, this.Syntax);

      if (this.PossibleValues != null)
        result.PossibleValues = WorkflowParametersSerializationHelper.ConvertWorkflowParameterValueDefinitionToXmlObject(this.PossibleValues, this.Syntax);

      return result;
    }

    /// <summary>
    /// Inverse of ToXmlObject; each value conversion uses the Syntax read from xmlObject.
    /// </summary>
    public static WorkflowParameterDefinition FromXmlObject(XmlWorkflowParameterDefinition xmlObject)
    {
      if (xmlObject == null)
        throw new ArgumentNullException("xmlObject");

      var result = new WorkflowParameterDefinition();
      result.Name = xmlObject.Name;
      result.DisplayName = xmlObject.DisplayName;
      result.Description = xmlObject.Description;
      result.Syntax = xmlObject.Syntax;
      result.Required = xmlObject.Required;
      result.MultiValued = xmlObject.MultiValued;
      result.Runtime = xmlObject.Runtime;
      result.CustomPicker = xmlObject.CustomPicker;
      result.CustomPickerInitInfo = xmlObject.CustomPickerInitInfo;

      if (xmlObject.DefaultValue != null)
        result.DefaultValue = WorkflowParametersSerializationHelper.ConvertWorkflowParameterValueDefinitionFromXmlObject(xmlObject.DefaultValue, xmlObject.Syntax);

      if (xmlObject.PossibleValues != null)
        result.PossibleValues = WorkflowParametersSerializationHelper.ConvertWorkflowParameterValueDefinitionFromXmlObject(xmlObject.PossibleValues, xmlObject.Syntax);

      return result;
    }

  }

  /// <summary>
  /// Keyed by Name; KeyedCollection.Add throws ArgumentException when a second definition has the
  /// same name.
  /// </summary>
  public class WorkflowParameterDefinitionCollection : KeyedCollection<String, WorkflowParameterDefinition>
  {
    protected override string GetKeyForItem(WorkflowParameterDefinition item)
    {
      // A null item throws here instead of being stored.
      if (item == null)
        throw new ArgumentNullException("item");

      return item.Name;
    }

    public string ToXml()
    {
      // Converts to the XML object form first, then serializes it with the shared Request
      // serializer.
      return ActiveRoles.Requests.Request.XmlSerializer.Serialize(ToXmlObject());
    }

    public static WorkflowParameterDefinitionCollection FromXml(string xml)
    {
      // The deserialized object is cast directly to the collection's XML form before it is
      // converted back.
      return FromXmlObject((XmlWorkflowParameterDefinitionCollection)ActiveRoles.Requests.Request.XmlSerializer.Deserialize(xml));
    }

    public XmlWorkflowParameterDefinitionCollection ToXmlObject()
    {
      var result = new XmlWorkflowParameterDefinitionCollection();
      // Each definition is converted in collection order.
      result.Parameters.AddRange(this.Select(e => e.ToXmlObject()));
      return result;
    }

    public static WorkflowParameterDefinitionCollection FromXmlObject(XmlWorkflowParameterDefinitionCollection xmlObject)
    {
      if (xmlObject == null)
        throw new ArgumentNullException("xmlObject");

      var result = new WorkflowParameterDefinitionCollection();
      // A missing Parameters list gives an empty collection, and duplicate names make Add throw.
      if (xmlObject.Parameters != null)
      {
        foreach (var item in xmlObject.Parameters)
        {
          result.Add(WorkflowParameterDefinition.FromXmlObject(item));
        }
      }
      return result;
    }
  }

  #endregion

}
