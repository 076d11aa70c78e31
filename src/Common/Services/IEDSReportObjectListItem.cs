/*
 * Declares a report item to which object entries are added by target.
 */
namespace ActiveRoles.Common.Services
{
    public interface IEDSReportObjectListItem : IEDSReportItem
    {
        IEDSReportObjectItem AddObjectItem(string target);
    }
}
