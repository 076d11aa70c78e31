/*
 * Describes workflow run parameters and converts them to and from their XML objects. Each
 * definition adds a list of current values and a list of possible values to the inherited name,
 * syntax and picker settings. Every value is converted with the definition's own Syntax through
 * WorkflowParametersSerializationHelper. The collection keys definitions by Name, serializes
 * itself as a whole through Request.XmlSerializer, and can build a value collection holding copies
 * of each definition's current values. Null entries in the value lists are dropped whenever values
 * are cloned or converted.
 */
using System;
using System.Linq;

using ActiveRoles.Requests;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services.Configuration
{
    public class WorkflowRunParameterDefinition : WorkflowParameterDefinitionBase
    {
        public System.Collections.Generic.List<WorkflowParameterValue> Values
        {
            get { return _values; }
        }

        public System.Collections.Generic.List<WorkflowParameterValue> PossibleValues
        {
            get { return _possibleValues; }
        }

        public WorkflowRunParameterDefinition Clone()
        {
            var result = new WorkflowRunParameterDefinition();

            CopyTo(result);

            // Each value is cloned so that edits to the copy do not reach this definition, and
            // nulls are dropped, so [a, null, b] becomes [a', b'].
            result.Values.AddRange(this.Values.Where(e => e != null).Select(e => e.Clone()));
            result.PossibleValues.AddRange(this.PossibleValues.Where(e => e != null).Select(e => e.Clone()));

            return result;
        }

        public XmlWorkflowRunParameterDefinition ToXmlObject()
        {
            var result = new XmlWorkflowRunParameterDefinition();

            result.Name = this.Name;
            result.DisplayName = this.DisplayName;
            result.Description = this.Description;
            result.Syntax = this.Syntax;
            result.Required = this.Required;
            result.MultiValued = this.MultiValued;
            result.CustomPicker = this.CustomPicker;
            result.CustomPickerInitInfo = this.CustomPickerInitInfo;

            // With Syntax "SecureString", a value that is not yet encrypted is written as the
            // placeholder "********", with its text moved to EncryptedValue, provided
            // RequestSerializationHelpers.Encryption is set; otherwise the plain string is
            // written.
            result.Values.AddRange(this.Values.Where(e => e != null).Select(
                e => WorkflowParametersSerializationHelper.ConvertWorkflowParameterValueToXmlObject(
                    e, this.Syntax)));

            // Possible values go through the same conversion, so secure ones are encrypted as
            // well.
            result.PossibleValues.AddRange(this.PossibleValues.Where(e => e != null).Select(
                e => WorkflowParametersSerializationHelper.ConvertWorkflowParameterValueToXmlObject(
                    e, this.Syntax)));

            return result;
        }

        public static WorkflowRunParameterDefinition FromXmlObject(XmlWorkflowRunParameterDefinition xmlObject)
        {
            if (xmlObject == null)
                throw new ArgumentNullException("xmlObject");

            var result = new WorkflowRunParameterDefinition();

            result.Name = xmlObject.Name;
            result.DisplayName = xmlObject.DisplayName;
            result.Description = xmlObject.Description;
            result.Syntax = xmlObject.Syntax;
            result.Required = xmlObject.Required;
            result.MultiValued = xmlObject.MultiValued;
            result.CustomPicker = xmlObject.CustomPicker;
            result.CustomPickerInitInfo = xmlObject.CustomPickerInitInfo;

            // Missing lists are left empty rather than failing. Encrypted entries come back with
            // Value set to the placeholder and the cipher text kept in EncryptedValue. Plain
            // entries are parsed by syntax, so "DateTime" yields a UTC DateTime, "ObjectGUID" a
            // Guid and "SID" a SecurityIdentifier. A null Syntax makes any entry throw
            // ArgumentNullException.
            if (xmlObject.Values != null)
                result.Values.AddRange(xmlObject.Values.Where(e => e != null).Select(
                    e => WorkflowParametersSerializationHelper.ConvertWorkflowParameterValueFromXmlObject(
                        e, xmlObject.Syntax)));

            if (xmlObject.PossibleValues != null)
                result.PossibleValues.AddRange(xmlObject.PossibleValues.Where(e => e != null).Select(
                    e => WorkflowParametersSerializationHelper.ConvertWorkflowParameterValueFromXmlObject(
                        e, xmlObject.Syntax)));

            return result;
        }

        /// <summary>
        /// The lists are created once and exposed only through getters, so callers fill them in
        /// place.
        /// </summary>
        private readonly System.Collections.Generic.List<WorkflowParameterValue> _values
            = new System.Collections.Generic.List<WorkflowParameterValue>();
        private readonly System.Collections.Generic.List<WorkflowParameterValue> _possibleValues
            = new System.Collections.Generic.List<WorkflowParameterValue>();
    }

    public class WorkflowRunParameterDefinitionCollection :
        System.Collections.ObjectModel.KeyedCollection<string, WorkflowRunParameterDefinition>
    {
        /// <summary>Gets the key for an item.</summary>
        /// <param name="item">The item to get the key for.</param>
        /// <returns>The key for the specified item.</returns>
        protected override string GetKeyForItem(WorkflowRunParameterDefinition item)
        {
            // Name is the key, so adding a second definition with an existing name throws
            // ArgumentException from the base collection.
            if (item == null)
                throw new ArgumentNullException("item");

            return item.Name;
        }

        #region Properties

        /// <summary>Gets or sets a value indicating whether an error is associated
        /// with this collection.</summary>
        public bool IsError { get; set; }

        /// <summary>Gets or sets the error message associated with this collection.</summary>
        public string ErrorMessage { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Makes one value entry per definition, keeping its Name and Syntax and copying only its
        /// non-null current Values; PossibleValues are not carried over. Because names are already
        /// unique here, the result cannot hit a duplicate key.
        /// </summary>
        public WorkflowRunParameterValueCollection GetRunParameterValueCollection()
        {
            var result = new WorkflowRunParameterValueCollection();
            WorkflowRunParameterValue value;

            foreach (var definition in this)
            {
                value = new WorkflowRunParameterValue();
                value.Name = definition.Name;
                value.Syntax = definition.Syntax;
                value.Values.AddRange(definition.Values.Where(v => v != null).Select(v => v.Clone()));

                result.Add(value);
            }

            return result;
        }

        /// <summary>Converts this workflow run parameter definition collection to
        /// its XML representation.</summary>
        /// <returns>A string containing the XML representation of this collection.</returns>
        public string ToXml()
        {
            return Request.XmlSerializer.Serialize(ToXmlObject());
        }

        /// <summary>Creates a <b>WorkflowRunParameterDefinitionCollection</b>
        /// from a given XML representation.</summary>
        /// <param name="xml">XML descriptor of the workflow run parameter
        /// definition collection to create.</param>
        /// <returns>A <b>WorkflowRunParameterDefinitionCollection</b> 
        /// implied by the given XML.</returns>
        public static WorkflowRunParameterDefinitionCollection FromXml(string xml)
        {
            // The cast throws InvalidCastException if the XML deserializes to any other type.
            return FromXmlObject((XmlWorkflowRunParameterDefinitionCollection)Request.XmlSerializer.Deserialize(xml));
        }

        public XmlWorkflowRunParameterDefinitionCollection ToXmlObject()
        {
            var result = new XmlWorkflowRunParameterDefinitionCollection();

            result.Parameters.AddRange(this.Select(e => e.ToXmlObject()));

            return result;
        }

        public static WorkflowRunParameterDefinitionCollection FromXmlObject(
            XmlWorkflowRunParameterDefinitionCollection xmlObject)
        {
            if (xmlObject == null)
                throw new ArgumentNullException("xmlObject");

            var result = new WorkflowRunParameterDefinitionCollection();

            // A null Parameters list gives an empty collection, and two parameters with the same
            // Name make Add throw.
            if (xmlObject.Parameters != null)
            {
                foreach (var o in xmlObject.Parameters)
                    result.Add(WorkflowRunParameterDefinition.FromXmlObject(o));
            }

            return result;
        }

        #endregion Methods
    }
}
