/*
 * Renders notification mail-message templates, written as ASPX pages, by running them through the
 * ASP.NET runtime inside this AppDomain. GenerateMessage parses an XML preview request, optionally
 * captures trace output, and hands off to ProcessRequest. ProcessRequest builds a
 * MailMessageTemplateContext from the request, registers the template source as an in-memory
 * virtual file under a hash-based path, and asks HttpRuntime to execute it. The nested
 * PathProvider serves those files from the shared _files dictionary and falls back to the previous
 * provider. The context reaches the running page only through the thread-static Context property,
 * and only during HttpRuntime.ProcessRequest. The rendered HTML, reply intros and any error
 * position are then copied into the response, which is returned as XML.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using ActiveRoles.Common;


namespace ActiveRoles.Common.Services
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets callers in another AppDomain use it through remoting,
    /// and IRegisteredObject lets the hosting environment call Stop at shutdown.
    /// </summary>
    public class MailMessageTemplateHost : MarshalByRefObject, IRegisteredObject
    {
        // HttpRuntime can be initialized only once per AppDomain, so the
        // registration with the hosting environment is done a single time
        // under a static lock.
        private static object _staticInitSync = new object();
        /// <summary>
        /// Only the first instance constructed in the AppDomain registers a PathProvider, and that
        /// provider is bound to that instance, so the runtime always looks virtual files up in the
        /// first instance's _files.
        /// </summary>
        private static bool _staticInitDone = false;

        public MailMessageTemplateHost()
        {
            lock (_staticInitSync)
            {
                if (!_staticInitDone)
                {
                    // The flag is set before registering, so if a registration call throws, later
                    // instances do not try again.
                    _staticInitDone = true;

                    // Raises the hosting environment's busy count so it does not treat the
                    // AppDomain as idle.
                    HostingEnvironment.IncrementBusyCount();
                    // Once registered, the runtime's file lookups reach this provider first, so
                    // template paths stored in _files resolve to in-memory content.
                    HostingEnvironment.RegisterVirtualPathProvider(new PathProvider(this));

                    // Both request type providers are registered once per AppDomain, before any
                    // GenerateMessage call parses request XML with Request.FromXml.
                    ActiveRoles.Requests.Request.RegisterRequestTypeProvider(ActiveRoles.Requests.DefaultRequestTypeProvider.Instance);
                    ActiveRoles.Requests.Request.RegisterRequestTypeProvider(WorkflowRequestTypeProvider.Instance);
                }
            }
        }

        /// <summary>
        /// Virtual file whose content is the template source string kept in memory, not a file on
        /// disk.
        /// </summary>
        private class TemplateFile : VirtualFile
        {
            private string _data;

            public TemplateFile(string path, string data)
                : base(path)
            {
                _data = data;
            }

            /// <summary>
            /// Each call builds a new stream from _data. Because _encoding emits an identifier, the
            /// writer puts a UTF-8 byte order mark before the text.
            /// </summary>
            public override Stream Open()
            {
                MemoryStream stream = new MemoryStream();
                StreamWriter writer = new StreamWriter(stream, _encoding);
                writer.Write(_data);
                writer.Flush();
                // Writing leaves the position at the end; rewinding lets the runtime read the
                // whole template from the start.
                stream.Seek(0, SeekOrigin.Begin);

                return stream;
            }
        }

        /// <summary>
        /// Routes runtime file requests to the host's _files and passes every other path to
        /// Previous, the provider that was registered before this one.
        /// </summary>
        private class PathProvider : VirtualPathProvider
        {
            // Generator instance associated with the object which is managed
            // by the path provider.
            private MailMessageTemplateHost _host;

            internal PathProvider(MailMessageTemplateHost host)
            {
                _host = host;
            }

            /// <summary>
            /// A registered template path reports true without consulting any other provider.
            /// </summary>
            public override bool FileExists(string virtualPath)
            {
                VirtualFile file = _host.GetFile(virtualPath);
                if (file != null)
                    return true;

                // If the file is not in the cache, chain the notification.
                return Previous.FileExists(virtualPath);
            }

            /// <summary>
            /// Returns the in-memory TemplateFile for a registered path, so the runtime compiles
            /// the template source instead of looking on disk.
            /// </summary>
            public override VirtualFile GetFile(string virtualPath)
            {
                VirtualFile file = _host.GetFile(virtualPath);

                if (file != null)
                    return file;

                // If the file is not in the cache, chain the notification.
                return Previous.GetFile(virtualPath);
            }
        }

        /// <summary>
        /// Keys are lower-cased virtual paths. Entries are added and never removed here, and every
        /// access locks on the dictionary itself because the provider and ProcessRequest can run on
        /// different threads.
        /// </summary>
        private Dictionary<string, VirtualFile> _files = new Dictionary<string, VirtualFile>();

        /// <summary>
        /// Shared by every TemplateFile.Open call; invalid bytes are not thrown on.
        /// </summary>
        static Encoding _encoding = new System.Text.UTF8Encoding
            (
            // encoderShouldEmitUTF8Identifier = true
            true,
            // throwOnInvalidBytes = false
            false
            );

        /// <summary>
        /// Each thread sees its own value, so concurrent previews on different threads do not see
        /// each other's context. Only code on the thread running ProcessRequest sees a non-null
        /// value.
        /// </summary>
        [ThreadStatic]
        private static MailMessageTemplateContext _context;
        /// <summary>
        /// Lets the executing template page reach the data prepared by ProcessRequest; it is null
        /// outside a render.
        /// </summary>
        public static MailMessageTemplateContext Context
        {
            get { return _context; }
        }

        /// <summary>
        /// Builds the name by SHA-1 hashing the raw UTF-16 bytes of the template, rendering the
        /// hash as lowercase text and appending ".aspx". Identical source always yields the same
        /// name, and any change to the source yields a different name.
        /// </summary>
        private static string GetUniqueFileName(string data)
        {
            char[] chars = data.ToCharArray();
            // Each char is two bytes, and BlockCopy counts bytes, so the byte array and the copy
            // length are both twice the char count.
            byte[] bytes = new byte[chars.Length * 2];
            Buffer.BlockCopy(chars, 0, bytes, 0, bytes.Length);
            SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
            return DNUtils.ToBinHexString(sha1.ComputeHash(bytes)).ToLowerInvariant() + ".aspx";
        }

        /// <summary>
        /// The helper ObjRef is unmarshaled into a proxy for an object in another AppDomain. When
        /// tracing is on and a helper exists, every message goes both to local Trace and to that
        /// proxy. Parsing and rendering failures propagate to the caller.
        /// </summary>
        public string GenerateMessage(string xmlRequest, ObjRef helper, bool isTraceEnabled)
        {
            ActiveRoles.Common.Services.Configuration.ArsDirectoryObject appDomainHelper = (helper == null) ? null : 
                (ActiveRoles.Common.Services.Configuration.ArsDirectoryObject)System.Runtime.Remoting.RemotingServices.Unmarshal(helper);
            ArsBufferTraceListener listener = null;
            if (isTraceEnabled)
            {
                // The listener joins the AppDomain-wide Trace.Listeners collection, so it buffers
                // any trace output written while it is attached, not only output from this call.
                listener = new ArsBufferTraceListener();
                System.Diagnostics.Trace.Listeners.Add(listener);
            }

            System.Diagnostics.Trace.TraceInformation("[MailMessageTemplateHost.GenerateMessage]: Begin...");
            if (isTraceEnabled && (appDomainHelper != null))
            {
                appDomainHelper.TraceInformation("[MailMessageTemplateHost.GenerateMessage]: Begin...");
            }

            NotificationTemplatePreviewRequest request;
            try
            {
                request = ActiveRoles.Requests.Request.FromXml(xmlRequest) as NotificationTemplatePreviewRequest;
                // The "as" cast yields null both for unparsable types and for other request types,
                // so either case ends in InvalidOperationException.
                if (request == null) throw new InvalidOperationException();

                ProcessRequest(request, appDomainHelper, isTraceEnabled);
                System.Diagnostics.Trace.TraceInformation("[MailMessageTemplateHost.GenerateMessage]: end.");
                if (isTraceEnabled && (appDomainHelper != null))
                {
                    appDomainHelper.TraceInformation("[MailMessageTemplateHost.GenerateMessage]: end.");
                }

                if (isTraceEnabled)
                {
                    // The trace buffer reaches the response only when processing finished without
                    // throwing.
                    request.Response.Trace = listener.GetBuffer();
                }
            }
            finally
            {
                // The listener is removed and released whether or not the request succeeded.
                if (isTraceEnabled)
                {
                    // Detaching first keeps later trace calls from writing to a disposed listener.
                    System.Diagnostics.Trace.Listeners.Remove(listener);
                    listener.Dispose();
                }
            }

            // Early returns in ProcessRequest still reach this point, so the response is
            // serialized with no HTML and with ErrorLine and ErrorColumn still at -1.
            return request.Response.ToXml(request);
        }

        /// <summary>
        /// Leases can be configured only while in the Initial state. A zero initial lease time
        /// gives an infinite lease, so remoting never disconnects this host for inactivity.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            System.Runtime.Remoting.Lifetime.ILease lease =
                (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();
            if (lease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial)
            {
                lease.InitialLeaseTime = System.TimeSpan.Zero;
            }
            return lease;
        }

        // IRegisteredObject

        public void Stop(bool immediate)
        {
            // Invoked by the hosting environment when the AppDomain is shut down.
            HostingEnvironment.UnregisterObject(this);
        }

        // VirtualPathProvider

        private VirtualFile GetFile(string virtualPath)
        {
            // Paths are kept and looked up lower-cased, since the runtime may ask for a path in
            // another case than the one ProcessRequest combined.
            VirtualFile result;
            // Lower-casing the key matches the lower-cased keys that ProcessRequest stores.
            lock (_files)
            {
                _files.TryGetValue(virtualPath.ToLowerInvariant(), out result);
            }
            return result;
        }

        /// <summary>
        /// A missing configuration, template or template source ends the call early without
        /// rendering. A missing operation, task or approval definition is only logged, and
        /// rendering goes on with nulls.
        /// </summary>
        private void ProcessRequest(NotificationTemplatePreviewRequest request, ActiveRoles.Common.Services.Configuration.ArsDirectoryObject appDomainHelper, bool isTraceEnabled)
        {
            System.Diagnostics.Trace.TraceInformation("[MailMessageTemplateHost.ProcessRequest]: begin...");
            if (isTraceEnabled && (appDomainHelper != null))
            {
                appDomainHelper.TraceInformation("[MailMessageTemplateHost.ProcessRequest]: begin...");
            }

            // Attempt to compile a tempate
            request.Response.ErrorColumn = -1;
            // -1 in both fields means no error position; they change only when an XmlException or
            // HttpCompileException with at least one error is recorded.
            request.Response.ErrorLine = -1;

            ActiveRoles.Common.Services.Configuration.NotificationConfiguration configuration = request.NotificationConfiguration;
            if (configuration == null)
            {
                System.Diagnostics.Trace.TraceInformation("[MailMessageTemplateHost.ProcessRequest]: request.NotificationConfiguration is null");
                if (isTraceEnabled && (appDomainHelper != null))
                {
                    appDomainHelper.TraceInformation("[MailMessageTemplateHost.ProcessRequest]: request.NotificationConfiguration is null");
                }
                return;
            }

            ActiveRoles.Common.Services.Configuration.NotificationMessageTemplate template = configuration.MessageTemplate;
            if (template == null)
            {
                System.Diagnostics.Trace.TraceInformation("[MailMessageTemplateHost.ProcessRequest]: configuration.MessageTemplate is null");
                if (isTraceEnabled && (appDomainHelper != null))
                {
                    appDomainHelper.TraceInformation("[MailMessageTemplateHost.ProcessRequest]: configuration.MessageTemplate is null");
                }
                return;
            }

            string aspxCode = template.AspxCode;
            if (string.IsNullOrEmpty(aspxCode))
            {
                System.Diagnostics.Trace.TraceInformation("[MailMessageTemplateHost.ProcessRequest]: template.AspxCode is empty");
                if (isTraceEnabled && (appDomainHelper != null))
                {
                    appDomainHelper.TraceInformation("[MailMessageTemplateHost.ProcessRequest]: template.AspxCode is empty");
                }
                return;
            }

            if (request.Operation == null)
            {
                System.Diagnostics.Trace.TraceInformation("[MailMessageTemplateHost.ProcessRequest]: request.Operation == null");
                if (isTraceEnabled && (appDomainHelper != null))
                {
                    appDomainHelper.TraceInformation("[MailMessageTemplateHost.ProcessRequest]: request.Operation == null");
                }
            }

            if (request.Task == null)
            {
                System.Diagnostics.Trace.TraceInformation("[MailMessageTemplateHost.ProcessRequest]: request.Task == null");
                if (isTraceEnabled && (appDomainHelper != null))
                {
                    appDomainHelper.TraceInformation("[MailMessageTemplateHost.ProcessRequest]: request.Task == null");
                }
            }

            if (request.ApprovalDefinition == null)
            {
                System.Diagnostics.Trace.TraceInformation("[MailMessageTemplateHost.ProcessRequest]: request.ApprovalDefinition == null");
                if (isTraceEnabled && (appDomainHelper != null))
                {
                    appDomainHelper.TraceInformation("[MailMessageTemplateHost.ProcessRequest]: request.ApprovalDefinition == null");
                }
            }

            // The approval definition's URL wins when one exists; otherwise request.WiUrl is used.
            string webInterfaceUrl = (request.ApprovalDefinition != null) ? request.ApprovalDefinition.WebInterfaceUrl : request.WiUrl;
            System.Diagnostics.Trace.TraceInformation("[MailMessageTemplateHost.ProcessRequest]: webInterfaceUrl = '{0}'", webInterfaceUrl);
            if (isTraceEnabled && (appDomainHelper != null))
            {
                appDomainHelper.TraceInformation(string.Format("[MailMessageTemplateHost.ProcessRequest]: webInterfaceUrl = '{0}'", webInterfaceUrl));
            }

            // If specific workflow task guid is not defined (all zeros Guid), use
            // the workflow task for first activity in the list of operation tasks.
            WorkflowTask wfTask = (request.CurrentWorkflowTaskGuid == Guid.Empty)
                ? request.OperationTasks?.OfType<WorkflowTask>().FirstOrDefault()
                : request.OperationTasks?.OfType<WorkflowTask>().FirstOrDefault(e => e.Guid == request.CurrentWorkflowTaskGuid);

            // When a workflow task is found, its WorkflowData is dereferenced here, so it must not
            // be null. A null OperationTasks collection gives a null wfTask through the
            // null-conditional operators.
            System.Diagnostics.Trace.TraceInformation("[MailMessageTemplateHost.ProcessRequest]: Workflow Task contains {0} parameter values", (wfTask != null) ? wfTask.WorkflowData.Parameters.Count.ToString() : "0");

            System.Diagnostics.Trace.TraceInformation("[MailMessageTemplateHost.ProcessRequest]: wfTask is{0} null", (wfTask == null) ? string.Empty : " not");
            if (isTraceEnabled && (appDomainHelper != null))
            {
                appDomainHelper.TraceInformation(string.Format("[MailMessageTemplateHost.ProcessRequest]: wfTask is{0} null", (wfTask == null) ? string.Empty : " not"));
            }

            // A missing operation or task gives a null ID, and that null is passed on to
            // WebUIContext.
            string operationID = (request.Operation != null) ? request.Operation.ID : null;
            System.Diagnostics.Trace.TraceInformation("[MailMessageTemplateHost.ProcessRequest]: operationID = '{0}'", operationID);
            if (isTraceEnabled && (appDomainHelper != null))
            {
                appDomainHelper.TraceInformation(string.Format("[MailMessageTemplateHost.ProcessRequest]: operationID = '{0}'", operationID));
            }

            string taskID = (request.Task != null) ? request.Task.ID : null;
            System.Diagnostics.Trace.TraceInformation("[MailMessageTemplateHost.ProcessRequest]: taskID = '{0}'", taskID);
            if (isTraceEnabled && (appDomainHelper != null))
            {
                appDomainHelper.TraceInformation(string.Format("[MailMessageTemplateHost.ProcessRequest]: taskID = '{0}'", taskID));
            }

            ArWorkflowData workflowData = (wfTask != null) ? wfTask.WorkflowData : null;
            System.Diagnostics.Trace.TraceInformation("[MailMessageTemplateHost.ProcessRequest]: workflowData is{0} null", (workflowData == null) ? string.Empty : " not");
            if (isTraceEnabled && (appDomainHelper != null))
            {
                appDomainHelper.TraceInformation(string.Format("[MailMessageTemplateHost.ProcessRequest]: workflowData is{0} null", (workflowData == null) ? string.Empty : " not"));
            }

            string currentActivityName = (wfTask != null) ? wfTask.CurrentActivityName : null;
            System.Diagnostics.Trace.TraceInformation("[MailMessageTemplateHost.ProcessRequest]: currentActivityName = '{0}'", currentActivityName);
            if (isTraceEnabled && (appDomainHelper != null))
            {
                appDomainHelper.TraceInformation(string.Format("[MailMessageTemplateHost.ProcessRequest]: currentActivityName = '{0}'", currentActivityName));
            }

            // Every sub-context receives request.ContextFlags.
            MailMessageTemplateContext context = new MailMessageTemplateContext();
            context.ApprovalDefinition = request.ApprovalDefinition;
            context.EventType = configuration.Event;
            context.Operation = new ActiveRoles.Common.Services.Configuration.OperationContext(
                request.ContextFlags, request.Operation, request.OperationTasks, appDomainHelper, configuration.Event);
            // The "as" cast gives TaskContext a null task when request.Task is not an
            // ApprovalTask.
            context.Task = new ActiveRoles.Common.Services.Configuration.TaskContext(request.ContextFlags, request.Task as ApprovalTask, appDomainHelper);
            context.Message = new ApprovalMailMessageContext(request.ContextFlags);
            context.WebUI = new ActiveRoles.Common.Services.Configuration.WebUIContext(request.ContextFlags, operationID, taskID, webInterfaceUrl, request.ApprovalByLinks);
            context.Workflow = new ActiveRoles.Common.Services.Configuration.WorkflowNotificationContext(request.ContextFlags, wfTask, request.Operation, appDomainHelper, request.ReportAttached);
            context.Activity = new ActiveRoles.Common.Services.Configuration.ActivityNotificationContext(request.ContextFlags, workflowData, currentActivityName);
            context.Format = request.Format;
            context.SingleMessage = request.IsSingleTitle;
            context.MultiMessage = request.IsMultiBody;
            // The context is complete before it is published through _context; the page reads it
            // only while the runtime runs.
            context.TasksCount = request.TasksCount;

            // Register virtual file from source
            string fileName = GetUniqueFileName(aspxCode);
            // Relies on the unique name, so the same template source always resolves to the same
            // virtual path and compiled page. The trailing slash keeps the page inside an
            // application whose path is not the root.
            string previewPath = HostingEnvironment.VirtualPathProvider.CombineVirtualPaths(VirtualPathUtility.AppendTrailingSlash(HostingEnvironment.ApplicationVirtualPath), fileName);
            // The lock makes the look-up-or-add atomic. If two calls race on the same source, the
            // first to enter registers the file and the other reuses it.
            VirtualFile file;
            lock (_files)
            {
                // Preview can be called continuously, but not at the same moment
                if (!_files.TryGetValue(previewPath.ToLowerInvariant(), out file))
                {
                    // Register file
                    file = new TemplateFile(previewPath, aspxCode);
                    // Because the name comes from the content hash, an existing entry already
                    // holds identical source and is never overwritten.
                    _files[previewPath.ToLowerInvariant()] = file;
                }
            }

            // Compile asp.net class
            Uri uri = new Uri(previewPath, UriKind.Relative);

            // The worker feeds the relative URI to the runtime and writes the rendered response
            // into context.Output, where it is read back below.
            ArsHttpWorkerRequest worker = new ArsHttpWorkerRequest(uri, context.Output);

            // Compile Asp .Net
            try
            {
                // Set immediately before the runtime runs and cleared in finally, so a later call
                // on this thread never sees a stale context.
                _context = context;

                // The runtime resolves the path through PathProvider, compiles the page on first
                // use, and runs it.
                HttpRuntime.ProcessRequest(worker);
            }
            catch(Exception exc)
            {
                // The inner exception's message is logged when present, because the outer
                // exception may only wrap the real cause.
                System.Diagnostics.Trace.TraceError("[MailMessageTemplateHost.ProcessRequest]: {0}", exc.InnerException == null ? exc.Message : exc.InnerException.Message);
                if (isTraceEnabled && (appDomainHelper != null))
                {
                    appDomainHelper.TraceError(string.Format("[MailMessageTemplateHost.ProcessRequest]: {0}", exc.InnerException == null ? exc.Message : exc.InnerException.Message));
                }

                // On failure the worker is closed here, and the response gets no HTML or reply
                // intros before the exception propagates.
                worker.Close();
                throw exc;
            }
            finally
            {
                _context = null;
            }

            // Rendering left the position at the end, so it is rewound before reading.
            context.Output.Seek(0, SeekOrigin.Begin);
            // The output is decoded as UTF-8.
            StreamReader reader = new StreamReader(context.Output, System.Text.Encoding.UTF8);
            request.Response.HtmlText = reader.ReadToEnd();

            // The worker is closed only after the output has been read, or when the runtime
            // throws.
            worker.Close();

            // Each reply intro overwrites the response only when the template set one; null leaves
            // the response's existing value in place.
            if (context.Message.ReplyApproveIntro != null)
                request.Response.ReplyApproveIntro = context.Message.ReplyApproveIntro;

            if (context.Message.ReplyRejectIntro != null)
                request.Response.ReplyRejectIntro = context.Message.ReplyRejectIntro;

            if (context.Message.ReplyEscalateIntro != null)
                request.Response.ReplyEscalateIntro = context.Message.ReplyEscalateIntro;

            // An error the template recorded on the context does not throw; it is copied into the
            // response so the caller can show where it occurred.
            if (context.AspxError != null)
            {
                System.Diagnostics.Trace.TraceError("[MailMessageTemplateHost.ProcessRequest]: AspxError: {0}", context.AspxError.InnerException != null ? context.AspxError.InnerException.Message : context.AspxError.Message);
                if (isTraceEnabled && (appDomainHelper != null))
                {
                    appDomainHelper.TraceError(string.Format("[MailMessageTemplateHost.ProcessRequest]: AspxError: {0}", context.AspxError.InnerException != null ? context.AspxError.InnerException.Message : context.AspxError.Message));
                }
                request.Response.Error = context.AspxError;
                // For XML errors the position comes from LineNumber and LinePosition; other
                // exception types keep -1.
                if (context.AspxError is XmlException)
                {
                    XmlException xml = (XmlException)context.AspxError;
                    request.Response.ErrorLine = xml.LineNumber;
                    request.Response.ErrorColumn = xml.LinePosition;
                }
                else if (context.AspxError is HttpCompileException)
                {
                    HttpCompileException ce = (HttpCompileException)context.AspxError;
                    if (ce.Results.Errors.Count > 0)
                    {
                        // Only the first compiler error supplies the position; an empty error list
                        // keeps -1.
                        CompilerError error = ce.Results.Errors[0];
                        request.Response.ErrorLine = error.Line;
                        request.Response.ErrorColumn = error.Column;
                    }
                }
            }

            // Reached after a completed render, whether or not an error was recorded.
            System.Diagnostics.Trace.TraceInformation("[MailMessageTemplateHost.ProcessRequest]: end.");
            if (isTraceEnabled && (appDomainHelper != null))
            {
                appDomainHelper.TraceInformation("[MailMessageTemplateHost.ProcessRequest]: end.");
            }
        }
    }
}
