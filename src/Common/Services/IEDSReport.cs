/*
 * Declares a report that returns its current section for adding items.
 */
using ActiveRoles.XmlObjects;


namespace ActiveRoles.Common.Services
{
    public interface IEDSReport
    {
        IEDSReportSection GetCurrentSection();
    }
}
