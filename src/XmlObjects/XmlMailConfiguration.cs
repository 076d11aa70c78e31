using System.Xml.Serialization;

using ActiveRoles.Common.Services;

namespace ActiveRoles.XmlObjects
{
    /// <summary>
    /// Summarizes mail server and other mail configuration details.
    /// </summary>
    [XmlRoot("MailConfiguration", Namespace = "urn:schemas-quest-com:ActiveRolesServer:Mail")]
    public class XmlMailConfiguration
    {
        /// <summary>
        /// Specifies the mail address from which to send notification e-mails.
        /// </summary>
        [XmlElement("From")]
        public XmlMailAddress From;

        /// <summary>
        /// Specifies the e-mail address to which recipients can send their replies.
        /// <para>If not specified, replies are sent to the address specified by the From element.</para>
        /// </summary>
        [XmlElement("ReplyTo")]
        public XmlMailAddress ReplyTo;
		
        /// <summary>
        /// Specifies mail server parameters.
        /// </summary>
        [XmlElement("Server")]
        public XmlMailServer Server;
		
        /// <summary>
        /// Defines the credentials used to authenticate to the mail server.
        /// </summary>
        [XmlElement("Credentials")]
        public XmlMailCredentials Credentials;
		
        /// <summary>
        /// Specifies the name of the e-mail attribute used to look up e-mail address to which notification messages should be sent,
        /// or the user name of the remote party for credentials-based authentication of WiLink request.
        /// </summary>
        [XmlAttribute("mailAttributeName")]
        public string MailAttributeName;
    }

	/// <summary>
	/// Specifies the e-mail address.
	/// </summary>
	public class XmlMailAddress
	{
        /// <summary>
        /// Specifies the e-mail address.
        /// </summary>
		[XmlAttribute("address")]
		public string Address;
		
        /// <summary>
        /// Specifies a text string displayed on the message recipient's mail client for the From or To field.
        /// </summary>
		[XmlText]
		public string DisplayName;
	}

	/// <summary>
	/// Specifies mail server parameters.
	/// </summary>
	public class XmlMailServer
	{
        /// <summary>
        /// <para>Specifies type of the mail server receiving outgoing notifications.</para>
        /// <para>Possible values are:</para>
        /// <para>Smtp,   - The server is defined as an SMTP host reachable over the network</para>
        /// <para>Delivery - The server is Microsoft Internet Information Services (IIS) SMTP Service</para>
        /// </summary>
        [XmlAttribute("type")]
		public MailConfigurationType Type;
		
        /// <summary>
        /// Specifies the host name or IP address of the mail server.
        /// </summary>
		[XmlAttribute("host")]
		public string Host;
		
        /// <summary>
        /// Specifies the network port used to connect to the mail server.
        /// </summary>
		[XmlAttribute("port")]
		public int Port;
		
        /// <summary>
        /// Specifies whether the SSL protocol must be used when connecting to the mail server.
        /// </summary>
		[XmlAttribute("ssl")]
		public bool UseSsl;

        /// <summary>
        /// Specifies the URL prefix for web links provided in notification messages.
        /// </summary>
        [XmlAttribute("url")]
        public string Url;

        /// <summary>
        /// Specifies whether Active Roles should use the WiLink mechanism to enable the approver
        /// to approve or reject operations by using e-mail messages.
        /// </summary>
        [XmlAttribute("useWIForApproval")]
        public bool UseWIForApproval;
    }

	/// <summary>
	/// Defines the credentials used to authenticate to the mail server.
	/// </summary>
	public class XmlMailCredentials
	{
        /// <summary>
        /// Specifies the user name for authentication.
        /// </summary>
		[XmlAttribute("username")]
		public string Username;

        /// <summary>
        /// Specifies the password for authentication.
        /// </summary>
		[XmlAttribute("password")]
		public string Password;

        /// <summary>
        /// Specifies the encrypted password for authentication.
        /// </summary>
        [XmlAttribute("encryptedPassword")]
        public string EncryptedPassword;

        /// <summary>
        /// Specifies whether the <see cref="Password"/> attribute contains the encrypted password.
        /// </summary>
        [XmlAttribute("secureAuth")]
        public bool SecureAuthentication;
    }
}
