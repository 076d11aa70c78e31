/*
 * Declares a report item that refers to an operation by its ID.
 */
namespace ActiveRoles.Common.Services
{
    public interface IEDSReportOperationItem : IEDSReportItem
    {
        string OperationID { get; set; }
    }
}
