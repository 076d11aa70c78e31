using ActiveRoles.XmlObjects;


namespace ActiveRoles.Common.Services
{
    public interface IEDSReportSection
    {
        /// <summary>
        /// Name of this report section for reference in hyperlinks.
        /// </summary>
        string Title { get; set; }

        ExecutionReportItemStatus Status { get; set; }

        /// <summary>
        /// Add a simple item that contains plain text, typically a hint or an HTML-formatted message.
        /// If the text item is associated with a link, the link may have any name.
        /// </summary>
        void AddTextItem(string title, string text);

        void AddOperationItem(string operationID);

        /// <summary>
        /// oldValue and newValue are single objects; for multi-valued attributes see
        /// IEDSReportAttributeItem.
        /// </summary>
        void AddAttributeItem(string attributeLdapName, ArsAttributeType type, object oldValue, object newValue);

        void AddObjectItem(string target, string displayName, string description, ExecutionReportObjectItemType type);
    }
}
