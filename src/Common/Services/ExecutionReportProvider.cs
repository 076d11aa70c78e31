/*
 * Maps each ExecutionReportItemType to its concrete report item class, once for the XML objects
 * and once for the in-memory items; any unmatched type falls back to a text item. GetOperationByID
 * is a static delegate hook that callers assign, and this file only declares it.
 */
using System;

using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
    public static class ExecutionReportProvider
    {
        public delegate Operation GetOperationByIDMethod(string id);

        /// <summary>
        /// As a static field it is shared by all callers, and it stays null until something assigns
        /// it.
        /// </summary>
        public static GetOperationByIDMethod GetOperationByID;

        /// <summary>
        /// This switch and the one in FromXmlObject must stay in step, so that each type maps to
        /// matching XML and in-memory classes.
        /// </summary>
        public static XmlExecutionReportBaseItem CreateXmlReportItem(ExecutionReportItemType type)
        {
            XmlExecutionReportBaseItem xmlItem;
            switch (type)
            {
                case ExecutionReportItemType.Section:
                    xmlItem = new XmlExecutionReportSection();
                    break;
                case ExecutionReportItemType.Operation:
                    xmlItem = new XmlExecutionReportOperationItem();
                    break;
                case ExecutionReportItemType.AttributeTable:
                    xmlItem = new XmlExecutionReportAttributeTableItem();
                    break;
                case ExecutionReportItemType.ObjectList:
                    xmlItem = new XmlExecutionReportObjectListItem();
                    break;
                case ExecutionReportItemType.List:
                    xmlItem = new XmlExecutionReportList();
                    break;
                // Any other value, including a number outside the enum, yields a text item.
                default:
                    xmlItem = new XmlExecutionReportTextItem();
                    break;
            }
            return xmlItem;
        }

        public static ExecutionReportBaseItem FromXmlObject(XmlExecutionReportBaseItem xmlObject)
        {
            if (xmlObject == null)
                throw new ArgumentNullException("xmlObject");

            ExecutionReportBaseItem result;
            switch (xmlObject.Type)
            {
                case ExecutionReportItemType.Section:
                    result = new ExecutionReportSection();
                    break;
                case ExecutionReportItemType.Operation:
                    result = new ExecutionReportOperationItem();
                    break;
                case ExecutionReportItemType.AttributeTable:
                    result = new ExecutionReportAttributeTableItem();
                    break;
                case ExecutionReportItemType.ObjectList:
                    result = new ExecutionReportObjectListItem();
                    break;
                case ExecutionReportItemType.List:
                    result = new ExecutionReportList();
                    break;
                default:
                    result = new ExecutionReportTextItem();
                    break;
            }

            // The concrete class is chosen first so that the item can read its own fields from
            // xmlObject; for example, a Section type produces an ExecutionReportSection filled
            // from it.
            result.InternalFromXmlObject(xmlObject);
            return result;
        }
    }
}
