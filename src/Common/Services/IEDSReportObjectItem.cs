using System;

using ActiveRoles.XmlObjects;


namespace ActiveRoles.Common.Services
{
    public interface IEDSReportObjectItem
    {
        /// <summary>
        /// Identifies the object with which the report item is associated. If this property is null,
        /// the DisplayName must be specified.
        /// </summary>
        string LinkTo { get; set; }

        string DisplayName { get; set; }

        string Description { get; set; }

        ExecutionReportObjectItemType Type { get; set; }
    }

}
