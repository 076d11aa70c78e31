/*
 * Holds one mail message (sender, reply-to, recipients, subject, text body and XHTML body) and
 * converts it to and from an XmlMailMessage object and its XML string. ToXml and FromXml wrap
 * ToXmlObject and FromXmlObject with Request.XmlSerializer. The static helpers map single
 * addresses and recipient collections in both directions. The HtmlBody setter reads ArsResolver,
 * so setting the resolver before assigning the body changes how the body is stored.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Net.Mail;

using ActiveRoles.Requests;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
	public class ArsMailMessage
	{
		/// <summary>
		/// ToXmlObject and FromXmlObject do not carry this value, nor MapiClass, ArsMapiProperties
		/// or the resolver, so these are lost on an XML round trip.
		/// </summary>
		private Guid? _mailConfig = null;

		private MailAddress _from;
		private MailAddress _replyTo;
		/// <summary>
		/// The recipient collections are created here and have no setters, so callers fill them in
		/// place and FromXmlObject clears and refills them rather than replacing them.
		/// </summary>
		private MailAddressCollection _to = new MailAddressCollection ();
		private MailAddressCollection _cc = new MailAddressCollection ();
		private MailAddressCollection _bcc = new MailAddressCollection ();
		private string _subject;
		private string _textBody;
		private XmlDocument _htmlBody = null;
		private Dictionary<string, string> _arsMapiProperties = null;
		private XmlResolver _arsResolver = null;

		public ArsMailMessage ()
		{
			_arsMapiProperties = new Dictionary<string, string> ();
			_arsResolver = null;
		}

		public Guid? MailConfiguration {
			get { return _mailConfig; }
			set { _mailConfig = value; }
		}

		public MailAddress From {
			get { return _from; }
			set { _from = value; }
		}

		public MailAddress ReplyTo {
			get { return _replyTo; }
			set { _replyTo = value; }
		}

		public MailAddressCollection To {
			get { return _to; }
		}

		public MailAddressCollection Cc {
			get { return _cc; }
		}

		public MailAddressCollection Bcc {
			get { return _bcc; }
		}

		public string Subject {
			get { return _subject; }
			set { _subject = value; }
		}

		public string TextBody {
			get { return _textBody; }
			set { _textBody = value; }
		}

		public string HtmlAttachmentName { get; set; }

		public XmlDocument HtmlBody {
			get { return _htmlBody; }
			set {
				// The value must not be null, because DocumentType is read from it directly.
				if (value.DocumentType == null)
					_htmlBody = value;
				else {
					string definedSubset = value.DocumentType.InternalSubset;
					bool emptyDefinedSubset = (definedSubset == string.Empty);
					// The document is stored as given when it has no doctype, has a non-empty
					// internal subset, or when no resolver is set. It is rebuilt only when the
					// internal subset is empty and a resolver is present.
					if (!emptyDefinedSubset || _arsResolver == null)
						_htmlBody = value;
					else {
						XmlDocument xhtml = new XmlDocument ();
						// HTML body has an empty internal DTD subset, while a resolver is available.
						// Define a portable internal DTD subset for this HTML body.
						xhtml.XmlResolver = _arsResolver;
						XmlDocument newDocument = new XmlDocument ();
						newDocument.XmlResolver = _arsResolver;
						// Reparsing OuterXml with the resolver builds a separate copy, so the
						// caller's document is not modified by the doctype removal below.
						newDocument.LoadXml (value.OuterXml);

						string subsetName = newDocument.DocumentType.Name;
						string subsetPublicId = newDocument.DocumentType.PublicId;
						string subsetSystemId = newDocument.DocumentType.SystemId;
						// Public and System IDs should be set for an empty internal DTD subset,
						// while the internal subset itself should be left undefined
						XmlDocumentType newDTD = xhtml.CreateDocumentType (
						    subsetName, subsetPublicId, subsetSystemId, null);

						// The old doctype is detached from the copy; only its root element is
						// carried over.
						XmlDocumentType oldDTD = newDocument.DocumentType;
						newDocument.RemoveChild (oldDTD);

						// The new doctype must be appended before the root element, because XML
						// requires the doctype to come before the document element.
						xhtml.AppendChild (newDTD);

						// ImportNode with deep set to true copies the whole tree into xhtml, since
						// a node can only be appended to the document that owns it.
						XmlNode topNode = xhtml.ImportNode (newDocument.DocumentElement, true);
						xhtml.AppendChild (topNode);

						_htmlBody = xhtml;
					}
				}
			}
		}

		public XmlDocument HtmlAttachmentContent { get; set; }

		public string MapiClass { get; set; }

		public IDictionary<string, string> ArsMapiProperties {
			get { return _arsMapiProperties; }
		}

		public XmlResolver ArsResolver {
			get { return _arsResolver; }
			set { _arsResolver = value; }
		}

		public string ToXml ()
		{
			return Request.XmlSerializer.Serialize (ToXmlObject ());
		}

		public static ArsMailMessage FromXml (string xml)
		{
			return FromXmlObject ((XmlMailMessage)Request.XmlSerializer.Deserialize (
				typeof (XmlMailMessage), xml));
		}

		public XmlMailMessage ToXmlObject ()
		{
			XmlMailMessage dest = new XmlMailMessage ();

			dest.From = MailAddressToXmlMailAddress (_from);
			dest.ReplyTo = MailAddressToXmlMailAddress (_replyTo);
			dest.To = MailAddressCollectionToXmlMailAddressArray (_to);
			dest.Cc = MailAddressCollectionToXmlMailAddressArray (_cc);
			dest.Bcc = MailAddressCollectionToXmlMailAddressArray (_bcc);
			dest.Subject = _subject;
			dest.TextBody = _textBody;
			dest.HtmlAttachmentName = this.HtmlAttachmentName;
			dest.HtmlAttachmentContent = this.HtmlAttachmentContent;

			// A null body leaves dest.HtmlBody null, which FromXmlObject reads back as a null
			// _htmlBody.
			if (_htmlBody != null) {
				dest.HtmlBody = new XmlMailMessageXhtmlBody ();
				dest.HtmlBody.Root = _htmlBody;
			}

			return dest;
		}

		public static ArsMailMessage FromXmlObject (XmlMailMessage source)
		{
			ArsMailMessage dest = new ArsMailMessage ();
			dest._from = XmlMailAddressToMailAddress (source.From);
			dest._replyTo = XmlMailAddressToMailAddress (source.ReplyTo);
			XmlMailAddressArrayToMailAddressCollection (source.To, dest._to);
			XmlMailAddressArrayToMailAddressCollection (source.Cc, dest._cc);
			XmlMailAddressArrayToMailAddressCollection (source.Bcc, dest._bcc);
			dest._subject = source.Subject;
			dest._textBody = source.TextBody;
			dest.HtmlAttachmentName = source.HtmlAttachmentName;
			dest.HtmlAttachmentContent = source.HtmlAttachmentContent;

			if (source.HtmlBody != null) {
				// The field is assigned directly, bypassing the HtmlBody setter, so no doctype
				// rebuilding happens when a message is read.
				dest._htmlBody = source.HtmlBody.Root;
			}

			return dest;
		}

		static internal XmlMailAddress MailAddressToXmlMailAddress (MailAddress address)
		{
			if (address == null)
				return null;

			return new XmlMailAddress {
				Address = address.Address,
				DisplayName = address.DisplayName,
			};
		}

		static internal MailAddress XmlMailAddressToMailAddress (XmlMailAddress address)
		{
			// A missing entry or one without an address gives null. A null display name uses the
			// one-argument constructor, and MailAddress throws FormatException for a malformed
			// address.
			if ((address == null) || (address.Address == null))
				return null;

			if (address.DisplayName == null)
				return new MailAddress (address.Address);

			return new MailAddress (address.Address, address.DisplayName);
		}

		static internal XmlMailAddress[] MailAddressCollectionToXmlMailAddressArray (
			MailAddressCollection source)
		{
			// An empty collection becomes null rather than an empty array.
			// XmlMailAddressArrayToMailAddressCollection reads null back as an empty collection.
			if (source.Count == 0)
				return null;

			XmlMailAddress[] dest = new XmlMailAddress [source.Count];

			for (int i = 0; i < dest.Length; i++)
				dest [i] = MailAddressToXmlMailAddress (source [i]);

			return dest;
		}

		static internal void XmlMailAddressArrayToMailAddressCollection (
			XmlMailAddress[] source, MailAddressCollection destination)
		{
			// The destination is cleared first, so afterwards it holds only the entries from
			// source. A null source therefore leaves it empty.
			destination.Clear ();

			if (source == null)
				return;

			// An entry with no address is read as absent and skipped.
			foreach (XmlMailAddress address in source) {
				MailAddress mailAddress = XmlMailAddressToMailAddress (address);
				if (mailAddress != null)
					destination.Add (mailAddress);
			}
		}
	}
}
