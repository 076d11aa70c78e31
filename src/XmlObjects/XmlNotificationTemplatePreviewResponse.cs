using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    /// <summary>
    /// Defines the response for XmlNotificationTemplatePreviewRequest object.
    /// </summary>
    [XmlRoot("NotificationTemplatePreviewResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlNotificationTemplatePreviewResponse
    {
        /// <summary>
        /// Specifies the body of the previewed message.
        /// The document format choosen in a request determine which data is returned.
        /// </summary>
        [XmlElement("HtmlText")]
        public string HtmlText;

        /// <summary>
        /// Reserved.
        /// Returns the text which is inserted to replace the <i>Reply and Approve</i> tokens.
        /// </summary>
        [XmlElement("ReplyApproveIntro")]
        public string ReplyApproveIntro;
        
        /// <summary>
        /// Reserved.
        /// Returns the text which is inserted to replace the <i>Reply and Reject</i> tokens.
        /// </summary>
        [XmlElement("ReplyRejectIntro")]
        public string ReplyRejectIntro;
        
        /// <summary>
        /// Field contains additional trace.
        /// </summary>
        [XmlElement("Trace")]
        public string Trace;
    }
}
