using System;

using ActiveRoles.XmlObjects;


namespace ActiveRoles.Common.Services
{
    public interface IEDSReportItem
    {
        /// <summary>
        /// A string tag that identifies the report item.
        /// </summary>
        string ID { get; }

        string Title { get; set; }

        string Description { get; set; }

        /// <summary>
        /// Whether the UI shows the item collapsed or not.
        /// </summary>
        bool Collapsed { get; set; }

        /// <summary>
        /// Name of the report link the item is associated with. If this property is null, the item
        /// belongs to the current section, and the section's link name must not be null.
        /// </summary>
        string LinkName { get; set; }

        ExecutionReportItemStatus Status { get; set; }

        DateTime ModifiedTime { get; set; }
    }
}
