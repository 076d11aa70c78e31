using System;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
    /// <summary>
    /// A text note in a section. Beyond the base item it only adds two flags, and both go to and
    /// from XML.
    /// </summary>
    public sealed class ExecutionReportTextItem: ExecutionReportBaseItem, IEDSReportTextItem
    {
        #region Constructors
        internal ExecutionReportTextItem(string id): base(id)
        {
        }

        internal ExecutionReportTextItem()
        {
        }

        #endregion

        #region Properties
        /// <summary>
        /// Returns the Type of the execution report item
        /// </summary>
        public override ExecutionReportItemType Type
        {
            get { return ExecutionReportItemType.Text; }
        }

        /// <summary>
        /// Sets a value indicating whether ExecutionReportTextItem
        /// is a custom ( or a simple ) text item
        /// </summary>
        public bool IsCustomText
        {
            // Only stored and serialized. Nothing in this class changes how the text is handled
            // based on this flag.
            get;
            set;
        }

        /// <summary>
        /// If the current ExecutionReportTextItem is a custom text item,
        /// sets a value indicating whether ExecutionReportTextItem has any
        /// operation details available
        /// </summary>
        public bool HasOperationDetails
        {
            get;
            set;
        }
        #endregion
        
        #region Internal
        /// <summary>
        /// Relies on the base creating an XmlExecutionReportTextItem from Type. Any other XML type
        /// fails the cast and throws.
        /// </summary>
        internal override XmlExecutionReportBaseItem InternalToXmlObject()
        {
            XmlExecutionReportTextItem xmlExecutionReportTextItem = base.InternalToXmlObject() as XmlExecutionReportTextItem;
            if (xmlExecutionReportTextItem == null) { throw new ArgumentNullException("xmlObject"); }
            xmlExecutionReportTextItem.IsCustomText = IsCustomText;
            xmlExecutionReportTextItem.HasOperationDetails = HasOperationDetails;
            return xmlExecutionReportTextItem;
        }

        /// <summary>
        /// The argument must be the text XML type. The base fields are loaded first, then the two
        /// flags.
        /// </summary>
        internal override void InternalFromXmlObject(XmlExecutionReportBaseItem o)
        {
            XmlExecutionReportTextItem xmlExecutionReportTextItem = o as XmlExecutionReportTextItem;
            if (xmlExecutionReportTextItem == null) { throw new ArgumentNullException("xmlObject"); }
            base.InternalFromXmlObject(xmlExecutionReportTextItem);
            IsCustomText = xmlExecutionReportTextItem.IsCustomText;
            HasOperationDetails = xmlExecutionReportTextItem.HasOperationDetails;
        }
        #endregion
    }
}
