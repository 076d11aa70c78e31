/*
 * Carries the data for one template rendering between the host and a MailMessageTemplate page: the
 * operation, task, web UI, approval message, workflow and activity data, format and message-count
 * flags. It also holds the MemoryStream that the rendered output ends up in and the error recorded
 * by the page's OnError.
 */
using System;
using System.IO;
using ActiveRoles.Common.Services.Configuration;

namespace ActiveRoles.Common.Services
{
	public class MailMessageTemplateContext
	{
		private OperationContext _operation;
		private TaskContext _task;
		private WebUIContext _webUI;
		private ApprovalMailMessageContext _message;
		private string _eventType;
		private ApprovalDefinition _definition;
		private Exception _aspxError;
		/// <summary>
		/// Output is created once and is read-only, so the page's Render rewinds and truncates this
		/// same stream rather than replacing it.
		/// </summary>
		private readonly MemoryStream _output = new MemoryStream ();

		public OperationContext Operation {
			get { return _operation; }
			set { _operation = value; }
		}

		public TaskContext Task {
			get { return _task; }
			set { _task = value; }
		}

		public WebUIContext WebUI {
			get { return _webUI; }
			set { _webUI = value; }
		}

		public ApprovalMailMessageContext Message {
			get { return _message; }
			set { _message = value; }
		}

		public WorkflowNotificationContext Workflow { get; set; }

		public ActivityNotificationContext Activity { get; set; }

		public string EventType {
			get { return _eventType; }
			set { _eventType = value; }
		}

		public ApprovalDefinition ApprovalDefinition {
			get { return _definition; }
			set { _definition = value; }
		}


		public string Format { get; set; }

		public MemoryStream Output {
			get { return _output; }
		}

		/// <summary>
		/// Set by MailMessageTemplate.OnError from HttpContext.Current.Error when the page raises
		/// an error.
		/// </summary>
		public Exception AspxError {
			get { return _aspxError; }
			set { _aspxError = value; }
		}

		/// <summary>
		/// SingleMessage and MultiMessage are independent flags, so nothing here stops both from
		/// being true or both false.
		/// </summary>
		public bool SingleMessage { get; set; }

		public bool MultiMessage { get; set; }

		public int TasksCount { get; set; }
	}
}
