/*
 * Integration tests that render notification templates through MailMessageTemplateHost, created
 * inside its own ASP.NET application domain by ApplicationManager. Render builds a preview
 * request, passes it across the domain boundary as XML together with a remoting reference to a
 * directory object, and parses the XML reply into the request's Response. Two hosts are created
 * lazily and reused by every test: one mounted at the root path and one at a virtual path with
 * upper-case letters. The constructor registers the request type providers before any request is
 * built or parsed.
 */
using System;
using System.IO;
using System.Runtime.Remoting;
using System.Web.Hosting;
using ActiveRoles.Common.Services;
using ActiveRoles.Common.Services.Configuration;
using ActiveRoles.Requests;
using Preview;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// Renders templates the way the example does: through MailMessageTemplateHost in a real
    /// ASP.NET application domain.
    /// </summary>
    public class PreviewTests
    {
        /// <summary>
        /// Created on first use and then shared, so the application domain is set up once for the
        /// class. The final false lets CreateObject proceed when an object of this type already
        /// exists for the ID.
        /// </summary>
        private static readonly Lazy<MailMessageTemplateHost> _host = new Lazy<MailMessageTemplateHost>(() =>
            (MailMessageTemplateHost)ApplicationManager.GetApplicationManager().CreateObject(
                "preview-tests", typeof(MailMessageTemplateHost), "/", Program.LayOutApplication(), false));
        /// <summary>
        /// Uses the same application layout, but under its own application ID and a mixed-case
        /// virtual path, so it runs in a second domain.
        /// </summary>
        private static readonly Lazy<MailMessageTemplateHost> _mixedCaseHost = new Lazy<MailMessageTemplateHost>(() =>
            (MailMessageTemplateHost)ApplicationManager.GetApplicationManager().CreateObject(
                "preview-tests-mixed-case", typeof(MailMessageTemplateHost), "/Preview", Program.LayOutApplication(), false));

        /// <summary>
        /// xUnit creates one instance per test, so the providers are registered again before every
        /// test.
        /// </summary>
        public PreviewTests()
        {
            Request.RegisterRequestTypeProvider(DefaultRequestTypeProvider.Instance);
            Request.RegisterRequestTypeProvider(WorkflowRequestTypeProvider.Instance);
        }

        private static NotificationTemplatePreviewResponse Render(string template, bool isTraceEnabled, MailMessageTemplateHost host = null)
        {
            // Program.CreateRequest prepares a preview request that carries the template text.
            NotificationTemplatePreviewRequest request = Program.CreateRequest(template);
            // The request crosses into the host domain as XML. The directory object travels as a
            // remoting reference through RemotingServices.Marshal, and the shared root host is
            // used unless another host is given.
            string xml = (host ?? _host.Value).GenerateMessage(request.ToXml(), RemotingServices.Marshal(Program.CreateDirectory()), isTraceEnabled);
            // Fills request.Response from the host's XML reply, with the request passed along as
            // its owner.
            request.Response.InitFromXml(xml, request);
            return request.Response;
        }

        [Fact]
        public void TemplateRendersTokensAndReplyIntro()
        {
            // The template file is read from the test's output folder.
            string template = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "approval-template.aspx"));
            NotificationTemplatePreviewResponse response = Render(template, false);
            Assert.Contains("<title>Add members to group Sales team</title>", response.HtmlText);
            Assert.Contains("Request to add <b>Bob Smith</b> to group <b>Sales team</b>.", response.HtmlText);
            Assert.Contains("Approvers: Ann Lee", response.HtmlText);
            // Ampersands in the link appear as entities because HtmlText is XML markup.
            Assert.Contains("https://ui.example.com/Approval/SearchResult.aspx?TaskID=TASK_BY_ID&amp;itemID=1-43&amp;Action=approve", response.HtmlText);
            Assert.Equal("Approved by reply to 1-43", response.ReplyApproveIntro);
            // Trace stays null when tracing was not requested.
            Assert.Null(response.Trace);

            // A second render through the cached host must give exactly the same markup as the
            // first.
            Assert.Equal(response.HtmlText, Render(template, false).HtmlText);
            // An application path with upper-case letters finds its template page too.
            Assert.Equal(response.HtmlText, Render(template, false, _mixedCaseHost.Value).HtmlText);
        }

        [Fact]
        public void OutputThatIsNotWellFormedGivesNoHtml()
        {
            // The paragraph is never closed. The test expects an empty HtmlText rather than an
            // exception when the page output is not well-formed XML.
            NotificationTemplatePreviewResponse response = Render(
                "<%@ Page Language=\"C#\" Inherits=\"ActiveRoles.Common.Services.MailMessageTemplate\" %>\n" +
                "<% Message.ReplyApproveIntro = \"ok\"; %><html><body><p>unclosed</body></html>", false);
            Assert.True(string.IsNullOrEmpty(response.HtmlText));
        }

        [Fact]
        public void TraceComesBackWhenEnabled()
        {
            // The page writes Operation.Type into the body. With tracing on, the reply also
            // carries ProcessRequest trace lines that include the operation ID set up by Program.
            NotificationTemplatePreviewResponse response = Render(
                "<%@ Page Language=\"C#\" Inherits=\"ActiveRoles.Common.Services.MailMessageTemplate\" %>\n" +
                "<% Message.ReplyApproveIntro = \"ok\"; %><html><body><p><%= Operation.Type %></p></body></html>", true);
            Assert.Contains("<p>Add members to group</p>", response.HtmlText);
            Assert.Contains("[MailMessageTemplateHost.ProcessRequest]: operationID = '1-42'", response.Trace);
        }
    }
}
