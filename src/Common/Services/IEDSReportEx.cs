namespace ActiveRoles.Common.Services
{
    public interface IEDSReportEx
    {
        /// <summary>
        /// Get the report section in which new items will be added.
        /// </summary>
        IEDSReportSectionEx GetCurrentSection();

        /// <summary>
        /// Add new section to the report; the section receives 'current' status.
        /// </summary>
        IEDSReportSectionEx AddSection(string id);

        /// <summary>
        /// Get the section with specified id.
        /// </summary>
        IEDSReportSectionEx GetSection(string id);
    }
}
