using System.Xml;
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
	/// <summary>
	/// Describes the structure of the mail message.
	/// </summary>
	[XmlRoot("Message", Namespace = "urn:schemas-quest-com:ActiveRolesServer:Mail")]
	public class XmlMailMessage
	{
        /// <summary>
        /// Specifies the sender’s mail address.
        /// </summary>
        [XmlElement("From")]
        public XmlMailAddress From;

        /// <summary>
        /// Specifies the address where recipients should send their replies.
        /// </summary>
        [XmlElement("ReplyTo")]
        public XmlMailAddress ReplyTo;

        /// <summary>
        /// Specifies the addresses of the message recipients.
        /// </summary>
        [XmlElement("To")]
        public XmlMailAddress[] To;

        /// <summary>
        /// Specifies the addresses receiving carbon copies (Cc) of the message.
        /// </summary>
        [XmlElement("Cc")]
        public XmlMailAddress[] Cc;

        /// <summary>
        /// Specifies the addresses receiving blind carbon copies (Bcc) of the message.
        /// </summary>
        [XmlElement("Bcc")]
        public XmlMailAddress[] Bcc;

        /// <summary>
        /// Specifies the message subject.
        /// </summary>
		[XmlElement("Subject")]
		public string Subject;

        /// <summary>
        /// Specifies the message text in the plain text format.
        /// </summary>
		[XmlElement( "Text" )]
		public string TextBody;

        /// <summary>
        /// Specifies the message text in the HTML format.
        /// </summary>
		[XmlElement("HtmlText")]
		public XmlMailMessageXhtmlBody HtmlBody;

        /// <summary>
        /// Specifies a name for the HTML report attached to the message.
        /// </summary>
        [XmlElement("HtmlAttachmentName")]
		public string HtmlAttachmentName;

        /// <summary>
        /// Specifies the HTML report attached to the message.
        /// </summary>
        [XmlElement("HtmlAttachmentContent")]
		public XmlDocument HtmlAttachmentContent { get; set; }
	}

	/// <summary>
	/// Defines the html body of the notification message.
	/// </summary>
	public class XmlMailMessageXhtmlBody
	{
        /// <summary>
        /// The root of the XHTML
        /// </summary>
        [XmlAnyElement( "html", Namespace = "http://www.w3.org/1999/xhtml" )]
			public XmlDocument Root;
	}
}
