using System.Collections.Generic;


namespace ActiveRoles.Common.Services
{
    /// <summary>
    /// IDs must be unique within a section for the Get methods to resolve them; the Get method for
    /// each kind expects an item of that kind.
    /// </summary>
    public interface IEDSReportSectionEx : IEDSReportItem
    {
        /// <summary>
        /// Get all item IDs in the order in which they were added to the report section.
        /// </summary>
        IEnumerable<string> GetAllItemIDs();

        IEDSReportTextItem AddTextItem(string id);

        IEDSReportTextItem GetTextItem(string id);

        IEDSReportOperationItem AddOperationItem(string id, string operationID);

        IEDSReportOperationItem GetOperationItem(string id);

        IEDSReportAttributeTableItem AddAttributeTableItem(string id);

        IEDSReportAttributeTableItem GetAttributeTableItem(string id);

        IEDSReportObjectListItem AddObjectListItem(string id);

        IEDSReportObjectListItem GetObjectListItem(string id);
    }
}
