/*
 * Declares a text report item with a flag marking attached operation details.
 */
namespace ActiveRoles.Common.Services
{
    public interface IEDSReportTextItem : IEDSReportItem
    {
        bool HasOperationDetails { get; set; }
    }
}
