using System;
using System.Linq;

using ActiveRoles.Requests;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services.Configuration
{
    /// <summary>
    /// Holds the values given for one named run parameter. Its Syntax decides how the values are
    /// formatted and whether they are encrypted.
    /// </summary>
    public class WorkflowRunParameterValue
    {
        #region Properties

        /// <summary>Gets or sets the name of the target workflow run parameter.</summary>
        /// <value>The name of the target workflow run parameter.</value>
        public string Name { get; set; }

        /// <summary>Gets or sets the syntax of the target workflow run parameter.</summary>
        /// <value>The syntax of the workflow run parameter.</value>
        public string Syntax { get; set; }

        /// <summary>Gets the values assigned to this workflow run parameter.</summary>
        /// <value>The values assigned to this workflow run parameter.</value>
        public System.Collections.Generic.List<WorkflowParameterValue> Values
        {
            get { return _values; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Null entries are skipped. Values with a "SecureString" syntax are encrypted when an
        /// encryption provider is set.
        /// </summary>
        public XmlWorkflowRunParameterValue ToXmlObject()
        {
            var result = new XmlWorkflowRunParameterValue();

            result.Name = this.Name;
            result.Syntax = this.Syntax;
            result.Values.AddRange(this.Values.Where(e => e != null).Select(e =>
                WorkflowParametersSerializationHelper.ConvertWorkflowParameterValueToXmlObject(
                    e, this.Syntax)));

            return result;
        }

        /// <summary>
        /// Unlike WorkflowRunParameterDefinition.FromXmlObject, this method has no null check on
        /// xmlObj.Values, so a missing list throws.
        /// </summary>
        public static WorkflowRunParameterValue FromXmlObject(XmlWorkflowRunParameterValue xmlObj)
        {
            if (xmlObj == null)
                throw new ArgumentNullException("xmlObj");

            var result = new WorkflowRunParameterValue();

            result.Name = xmlObj.Name;
            result.Syntax = xmlObj.Syntax;
            // Each value is converted with xmlObj.Syntax, so a null syntax throws as soon as at
            // least one value is present.
            result.Values.AddRange(xmlObj.Values.Where(e => e != null).Select(e =>
                WorkflowParametersSerializationHelper.ConvertWorkflowParameterValueFromXmlObject(
                    e, xmlObj.Syntax)));

            return result;
        }

        #endregion Methods

        private readonly System.Collections.Generic.List<WorkflowParameterValue> _values
            = new System.Collections.Generic.List<WorkflowParameterValue>();
    }

    /// <summary>
    /// Values are keyed by parameter Name, so Add throws on a duplicate name.
    /// </summary>
    public class WorkflowRunParameterValueCollection :
        System.Collections.ObjectModel.KeyedCollection<string, WorkflowRunParameterValue>
    {
        /// <summary>Gets the key for an item.</summary>
        /// <param name="item">The item to get the key for.</param>
        /// <returns>The key for the specified item.</returns>
        protected override string GetKeyForItem(WorkflowRunParameterValue item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            return item.Name;
        }

        #region Methods

        /// <summary>Converts this workflow run parameter collection to
        /// its XML representation.</summary>
        /// <returns>A string containing the XML representation of this collection.</returns>
        public string ToXml()
        {
            return Request.XmlSerializer.Serialize(ToXmlObject());
        }

        /// <summary>Creates a <b>WorkflowRunParameterValueCollection</b>
        /// from a given XML representation.</summary>
        /// <param name="xml">XML descriptor of the workflow run parameter collection to create.</param>
        /// <returns>A <b>WorkflowRunParameterValueCollection</b> implied by the given XML.</returns>
        public static WorkflowRunParameterValueCollection FromXml(string xml)
        {
            // The cast throws if the XML is not a value collection.
            return FromXmlObject((XmlWorkflowRunParameterValueCollection)Request.XmlSerializer.Deserialize(xml));
        }

        public XmlWorkflowRunParameterValueCollection ToXmlObject()
        {
            var result = new XmlWorkflowRunParameterValueCollection();

            result.Values.AddRange(this.Select(e => e.ToXmlObject()));

            return result;
        }

        public static WorkflowRunParameterValueCollection FromXmlObject(XmlWorkflowRunParameterValueCollection xmlObj)
        {
            if (xmlObj == null)
                throw new ArgumentNullException("xmlObj");

            var result = new WorkflowRunParameterValueCollection();

            // Duplicate names in the XML make Add throw, and a null Values list throws when the
            // loop starts.
            foreach (var value in xmlObj.Values)
                result.Add(WorkflowRunParameterValue.FromXmlObject(value));

            return result;
        }

        #endregion Methods
    }
}
