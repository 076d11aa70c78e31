/*
 * Builds a preview of a notification mail by running a template in a separate ASP.NET application
 * domain and printing what it renders. It lays out a temporary application folder, creates
 * MailMessageTemplateHost inside that application, and builds a preview request for a sample
 * group-membership change with an approval task. The request goes to the host as XML, together
 * with a remoted in-memory directory that the pages call back into. The XML reply is read back
 * into the request's response, whose HTML text and reply-approve intro are printed.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Web.Hosting;
using ActiveRoles;
using ActiveRoles.Common.Services;
using ActiveRoles.Common.Services.Configuration;
using ActiveRoles.Requests;
using ActiveRoles.Stubs;

namespace Preview
{
    /// <summary>
    /// Does the service's part of a notification preview: hosts the template renderer in an
    /// ASP.NET application and prints what it renders for a sample operation and approval task.
    /// Usage: Preview TEMPLATE.aspx
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: Preview TEMPLATE.aspx");
                // Exit code 2 marks a usage error, set apart from 1, which marks a run that
                // rendered nothing.
                return 2;
            }

            // The host object lives in the new application's domain and is reached through a
            // proxy; failIfExists is false, and "preview" is the application id.
            var host = (MailMessageTemplateHost)ApplicationManager.GetApplicationManager().CreateObject(
                "preview", typeof(MailMessageTemplateHost), "/", LayOutApplication(), false);

            // Registration comes before CreateRequest, which asks Request.Create for a request by
            // the name "ModifyObject", and before the reply is read back with InitFromXml.
            Request.RegisterRequestTypeProvider(DefaultRequestTypeProvider.Instance);
            Request.RegisterRequestTypeProvider(WorkflowRequestTypeProvider.Instance);
            var request = CreateRequest(File.ReadAllText(args[0]));

            // RemotingServices.Marshal registers the directory object and returns an ObjRef, so
            // calls from the other domain reach this domain's instance.
            string response = host.GenerateMessage(request.ToXml(), RemotingServices.Marshal(CreateDirectory()), false);
            request.Response.InitFromXml(response, request);
            Console.WriteLine(request.Response.HtmlText);
            Console.WriteLine("Reply approve intro: " + request.Response.ReplyApproveIntro);
            // Global.asax clears page errors, so a failed render shows up here as empty HTML and
            // exit code 1.
            return string.IsNullOrEmpty(request.Response.HtmlText) ? 1 : 0;
        }

        /// <summary>
        /// The application folder: its bin/ holds the library, the service's resolver assembly
        /// and the directory stand-in, whose calls the pages send back to this domain.
        /// </summary>
        public static string LayOutApplication()
        {
            // A new GUID in "N" form gives each run its own folder name with 32 hex digits and no
            // hyphens.
            string site = Path.Combine(Path.GetTempPath(), "preview-" + Guid.NewGuid().ToString("N"));
            string bin = Directory.CreateDirectory(Path.Combine(site, "bin")).FullName;
            string library = typeof(MailMessageTemplateHost).Assembly.Location;
            // Each file must have a different name, because File.Copy without overwrite throws
            // when a second file of the same name arrives; a missing .config beside the library
            // also throws here.
            foreach (string file in new[] { library, library + ".config", Assembly.Load("ActiveRoles.Service").Location, typeof(InMemoryDirectoryObject).Assembly.Location })
                File.Copy(file, Path.Combine(bin, Path.GetFileName(file)));
            // Mono shadow-copies bin/ without the assemblies' .config files, which hold the dllmap.
            File.WriteAllText(Path.Combine(site, "web.config"),
                "<configuration><system.web><hostingEnvironment shadowCopyBinAssemblies=\"false\" /></system.web></configuration>");
            // A page whose output is not well-formed XML leaves no output: no error page is added.
            File.WriteAllText(Path.Combine(site, "Global.asax"),
                "<%@ Application Language=\"C#\" %><script runat=\"server\">void Application_Error(object sender, System.EventArgs e) { Server.ClearError(); }</script>");
            return site;
        }

        public static InMemoryDirectoryObject CreateDirectory()
        {
            // Ann is the approver for operation "1-42", which is the ID and initiator that
            // CreateRequest gives the operation, so pages can resolve both people and the group by
            // DN.
            return new InMemoryDirectoryObject()
                .AddObject("CN=G1,OU=Groups,DC=x", "group", null, new ArsAttribute("displayName", ArsAttributeType.String, ArsAttributeOperation.Replace, "Sales team"))
                .AddObject("CN=Bob,OU=Users,DC=x", "user", "S-1-5-21-1-2-3-1104", new ArsAttribute("displayName", ArsAttributeType.String, ArsAttributeOperation.Replace, "Bob Smith"))
                .AddObject("CN=Ann,OU=Users,DC=x", "user", "S-1-5-21-1-2-3-1105", new ArsAttribute("displayName", ArsAttributeType.String, ArsAttributeOperation.Replace, "Ann Lee"))
                .AddApprovers("1-42", "CN=Ann,OU=Users,DC=x");
        }

        public static NotificationTemplatePreviewRequest CreateRequest(string template)
        {
            var modify = (ModifyObjectRequest)Request.Create("ModifyObject");
            modify.DN = "CN=G1,OU=Groups,DC=x";
            modify.Attributes.Add(new ArsAttribute("member", ArsAttributeType.String, ArsAttributeOperation.Add, "CN=Bob,OU=Users,DC=x"));
            // The operation adds Bob to G1, with Ann as initiator and G1 as target. Each DN
            // matches an object in CreateDirectory.
            var operation = new Operation { Request = modify, Type = OperationTypes.GroupMembershipChange, Initiator = new InitiatorInformation { DN = "CN=Ann,OU=Users,DC=x" }, Target = new ObjectInformation { DN = modify.DN } };
            operation.ID = "1-42";

            var task = new ApprovalTask();
            task.ID = "1-43";

            var request = NotificationTemplatePreviewRequest.Create();
            request.NotificationConfiguration = new NotificationConfiguration
            {
                Event = NotificationTemplateIDs.TaskCreated,
                MessageTemplate = new NotificationMessageTemplate { AspxCode = template }
            };
            request.Operation = operation;
            request.Task = task;
            // The flags come from the same event, TaskCreated, that the configuration names,
            // paired with the change workflow.
            request.ContextFlags = NotificationPreviewRequestFlagsHelper.GetFlags(NotificationTemplateIDs.TaskCreated, ArsWorkflowType.ChangeWorkflow);
            request.WiUrl = "https://ui.example.com/";
            return request;
        }
    }
}
