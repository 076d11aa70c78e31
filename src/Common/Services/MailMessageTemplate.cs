/*
 * An ASP.NET page base class for mail message templates. OnLoad takes the current
 * MailMessageTemplateContext from MailMessageTemplateHost, sets the response to UTF-8 XHTML, and
 * clears the response. Template code reads the operation, task, message and workflow data through
 * properties that fall back to defaults when no context is set. Render then checks the produced
 * output by parsing it as XML, with DTDs resolved through a resolver loaded by reflection.
 * OnUnload drops the context.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Reflection;
using System.Xml.Xsl;
using System.Web;
using System.Web.UI;
using System.Net.Mail;
using ActiveRoles.Common.Services.Configuration;

namespace ActiveRoles.Common.Services
{
	public class MailMessageTemplate : Page
	{
		private MailMessageTemplateContext _context;
		/// <summary>
		/// The resolver is cached in a static field shared by all pages. Only a successful lookup
		/// is cached, so a failed lookup is retried on the next call.
		/// </summary>
		private static XmlResolver _resolver;

		public MailMessageTemplate ()
		{
		}

		private static XmlResolver GetXmlResolver ()
		{
			if (_resolver != null)
				return _resolver;

			Assembly asm = Assembly.Load ("ActiveRoles.Service");
			if (asm == null)
				return null;

			// The resolver is read from the static Instance field of this type. Any missing step
			// returns null, and the document then loads without this resolver.
			Type type = asm.GetType ("ActiveRoles.Service.StaticDtdResolver");
			if (type == null)
				return null;

			FieldInfo field = type.GetField ("Instance");
			if (field == null)
				return null;

			var instance = field.GetValue (null);
			if (instance == null)
				return null;

			_resolver = (XmlResolver)instance;
			return _resolver;
		}

		protected override void OnLoad (EventArgs e)
		{
			base.OnLoad (e);

			_context = MailMessageTemplateHost.Context;
			Response.ContentEncoding = Encoding.UTF8;
			Response.ContentType = "application/xhtml+xml";
			// Clear discards anything already buffered in the response before the template
			// renders.
			Response.Clear ();
		}

		protected override void OnUnload (EventArgs e)
		{
			_context = null;
			base.OnUnload (e);
		}

		protected override void Render (HtmlTextWriter writer)
		{
			base.Render (writer);

			if (_context == null)
				return;

			// Flushing before the rewind makes the rendered text available; parsing it from
			// position 0 checks that the whole output is well-formed XML. The parsed document
			// itself is not kept.
			Response.Flush ();
			_context.Output.Seek (0, SeekOrigin.Begin);

			try {
				StreamReader sr = new StreamReader (_context.Output);
				XmlDocument doc = new XmlDocument ();
				doc.XmlResolver = GetXmlResolver ();
				doc.Load (sr);
			} catch (Exception) {
				// When parsing fails, Output is rewound and truncated to zero length before the
				// exception is rethrown, so no partial or malformed message remains in the
				// context.
				_context.Output.Seek (0, SeekOrigin.Begin);
				_context.Output.SetLength (0);
				throw;
			}
		}

		public OperationContext Operation {
			get {
				return ((_context != null) ? _context.Operation : null);
			}
		}

		public TaskContext Task {
			get {
				return ((_context != null) ? _context.Task : null);
			}
		}

		public string Format {
			get {
				// Without a context the format defaults to "HTML".
				return ((_context != null) ? _context.Format : "HTML");
			}
		}

		public WebUIContext WebUI {
			get {
				return ((_context != null) ? _context.WebUI : null);
			}
		}

		public ApprovalMailMessageContext Message {
			get {
				return ((_context != null) ? _context.Message : null);
			}
		}

		public bool SingleMessage {
			get {
				// Without a context the page counts as a single message, so SingleMessage is true
				// and MultiMessage is false.
				return ((_context == null) || _context.SingleMessage);
			}
		}

		public bool MultiMessage {
			get {
				return ((_context != null) && _context.MultiMessage);
			}
		}

		public int TasksCount {
			get {
				return ((_context != null) ? _context.TasksCount : 0);
			}
		}

		public WorkflowNotificationContext Workflow {
			get {
				return ((_context != null) ? _context.Workflow : null);
			}
		}

		public ActivityNotificationContext Activity {
			get {
				return ((_context != null) ? _context.Activity : null);
			}
		}

		public static string Encode (object o)
		{
			// Null gives an empty string. Any other object is encoded through its ToString result,
			// so a number such as 5 becomes "5".
			if (o == null)
				return string.Empty;
			return HttpUtility.HtmlEncode (o.ToString ());
		}

		public string HtmlEncode (object o)
		{
			return Encode (o);
		}

		public static string Decode (object o)
		{
			if (o == null)
				return string.Empty;
			return HttpUtility.HtmlDecode (o.ToString ());
		}

		public string HtmlDecode (object o)
		{
			return Decode (o);
		}

		public string HtmlAttributeEncode (object o)
		{
			if (o == null)
				return string.Empty;
			return HttpUtility.HtmlAttributeEncode (o.ToString ());
		}

		public static string UrlEncode (object o)
		{
			if (o == null)
				return string.Empty;
			return HttpUtility.UrlEncode (o.ToString ());
		}

		protected override void OnError (System.EventArgs e)
		{
			if (_context != null) {
				// The current request error is stored in the context before the base handler runs,
				// so the host can read it through AspxError.
				_context.AspxError = HttpContext.Current.Error;
			}
			base.OnError (e);
		}
	}
}
