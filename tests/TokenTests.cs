/*
 * Tests that build notification token contexts for operations, approval tasks, web links,
 * workflows and activities, then check the HTML-ready strings each token renders. Every test gets
 * a fresh in-memory directory from Directory() and wraps its request with MakeOperation, whose
 * operation ID and initiator match entries that directory holds. Flags from
 * NotificationPreviewRequestFlagsHelper.GetFlags choose which tokens are live: with the
 * change-workflow TaskCreated flags they render, and with automation-workflow or other event flags
 * the checked tokens come back as empty strings. The constructor registers the request type
 * providers before any test calls Request.Create.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using ActiveRoles;
using ActiveRoles.Common.Services;
using ActiveRoles.Common.Services.Configuration;
using ActiveRoles.Requests;
using ActiveRoles.Stubs;
using Xunit;

namespace Security.Tests
{
    public class TokenTests
    {
        private const string GroupDN = "CN=G1,OU=Groups,DC=x";
        private const string BobDN = "CN=Bob,OU=Users,DC=x";
        private const string AliceDN = "CN=Alice,OU=Users,DC=x";
        private const string CarolDN = "CN=Carol,OU=Users,DC=x";
        private const string BobSid = "S-1-5-21-1-2-3-1001";
        private const string CarolSid = "S-1-5-21-1-2-3-1003";
        private const string ForeignSid = "S-1-5-21-9-9-9-500";
        /// <summary>
        /// The foreign principal's CN is its own SID, so summaries show the SID as the member name,
        /// while the description resolves it to the account name registered for that SID.
        /// </summary>
        private const string ForeignDN = "CN=" + ForeignSid + ",CN=ForeignSecurityPrincipals,DC=x";
        /// <summary>
        /// This SID has an account name but no directory object, so it can only render as that
        /// account name.
        /// </summary>
        private const string UnknownSid = "S-1-5-21-7-7-7-7";
        /// <summary>
        /// Same clock values as the scheduled control string "20240301100000.0Z" in AddBobToGroup;
        /// the expected temporal text labels them GMT, so the context shows that time without
        /// converting it.
        /// </summary>
        private static readonly DateTime At = new DateTime(2024, 3, 1, 10, 0, 0);

        /// <summary>
        /// Change-workflow TaskCreated flags, under which the operation and task tokens are
        /// rendered; most tests use them as the baseline.
        /// </summary>
        private static readonly NotificationPreviewRequestFlags TaskCreated =
            NotificationPreviewRequestFlagsHelper.GetFlags("TaskCreated", ArsWorkflowType.ChangeWorkflow);

        /// <summary>
        /// xUnit builds a new instance for each test, so this registration runs before every test
        /// method.
        /// </summary>
        public TokenTests()
        {
            Request.RegisterRequestTypeProvider(DefaultRequestTypeProvider.Instance);
            Request.RegisterRequestTypeProvider(WorkflowRequestTypeProvider.Instance);
        }

        /// <summary>
        /// Single-valued string attribute with a Replace operation, used both for directory object
        /// properties and for saved workflow properties.
        /// </summary>
        private static ArsAttribute Str(string name, string value)
        {
            return new ArsAttribute(name, ArsAttributeType.String, ArsAttributeOperation.Replace, value);
        }

        /// <summary>
        /// A new instance on each call keeps tests from sharing state. Alice's display name holds
        /// "&amp;" to check HTML encoding, the user class and its displayName attribute get display
        /// names, and approvers are registered under operation ID "1-5", the ID MakeOperation
        /// assigns.
        /// </summary>
        private static InMemoryDirectoryObject Directory()
        {
            return new InMemoryDirectoryObject()
                .AddObject(GroupDN, "group", "S-1-5-21-1-2-3-1000", Str("displayName", "Group One"))
                .AddObject(BobDN, "user", BobSid, Str("displayName", "Bob Smith"), Str("mail", "bob@x"))
                .AddObject(AliceDN, "user", "S-1-5-21-1-2-3-1002", Str("displayName", "Alice & Co"))
                .AddObject(CarolDN, "user", CarolSid, Str("displayName", "Carol Jones"), Str("mail", "carol@x"))
                .AddObject(ForeignDN, "foreignSecurityPrincipal", ForeignSid)
                .AddAccountName(ForeignSid, "OTHER\\admin")
                .AddAccountName(UnknownSid, "OTHER\\seven")
                .AddClassDisplayName("user", "User")
                .AddAttributeDisplayName("user", "displayName", "Display name")
                .AddApprovers("1-5", CarolDN);
        }

        /// <summary>
        /// Target DN is copied from request.DN when this runs, so callers must set DN first; the
        /// reason "Needed" shows up in summaries as "Reason: Needed", and the initiator is always
        /// Alice.
        /// </summary>
        private static Operation MakeOperation(Request request, string type, string targetClass)
        {
            return new Operation
            {
                Request = request, Type = type, ID = "1-5", OperationReason = "Needed",
                Initiator = new InitiatorInformation { DN = AliceDN },
                Target = new ObjectInformation { DN = request.DN, ObjectClass = targetClass }
            };
        }

        /// <summary>
        /// Adds Bob to G1 with a scheduled-time control, which produces the temporal setting and
        /// the "Temporal membership: Add on" summary line.
        /// </summary>
        private static ModifyObjectRequest AddBobToGroup()
        {
            var request = (ModifyObjectRequest)Request.Create("ModifyObject");
            request.DN = GroupDN;
            request.Attributes.Add(new ArsAttribute("member", ArsAttributeType.String, ArsAttributeOperation.Add, BobDN));
            request.Controls.Add(ArsControl.Create(ControlNames.ScheduledOperationSetTime, "20240301100000.0Z"));
            return request;
        }

        /// <summary>
        /// Builds the expected properties-table HTML: a header row, then one row per entry.
        /// Example: Table("&lt;td&gt;h&lt;/td&gt;", "&lt;td&gt;a&lt;/td&gt;",
        /// "&lt;td&gt;b&lt;/td&gt;") gives the table tag followed by
        /// &lt;tr&gt;&lt;td&gt;h&lt;/td&gt;&lt;/tr&gt;&lt;tr&gt;&lt;td&gt;a&lt;/td&gt;&lt;/tr&gt;&lt;tr&gt;&lt;td&gt;b&lt;/td&gt;&lt;/tr&gt;&lt;/table&gt;.
        /// </summary>
        private static string Table(string header, params string[] rows)
        {
            return "<table cellspacing=\"25\"><tr>" + header + "</tr><tr>" + string.Join("</tr><tr>", rows) + "</tr></table>";
        }

        [Fact]
        public void OperationTokensDescribeAMembershipChange()
        {
            var dir = Directory();
            var op = MakeOperation(AddBobToGroup(), OperationTypes.GroupMembershipChange, "group");
            // No tasks are passed, so Approvers comes from the directory's approver list for "1-5"
            // and shows Carol's display name.
            var ctx = new OperationContext(TaskCreated, op, null, dir, NotificationTemplateIDs.TaskCreated);

            Assert.Equal("Add members to group", ctx.Type);
            Assert.Equal("AddMembers", ctx.GroupMembershipChangeType);
            Assert.Equal(string.Format("The members will be added to the group on {0} {1} GMT.", At.ToShortDateString(), At.ToLongTimeString()),
                WebUtility.HtmlDecode(ctx.TemporalSetting));
            Assert.Equal("Group One", ctx.TargetObjectDisplayName);
            // The initiator display name is HTML-encoded, so "&" becomes "&amp;".
            Assert.Equal("Alice &amp; Co", ctx.InitiatorDisplayName);
            Assert.Equal("Add members to group Group One", ctx.DescriptionSubject);
            Assert.Equal("Request to add <b>Bob Smith</b> to group <b>Group One</b>.", ctx.DescriptionBody);
            Assert.Equal("Carol Jones", ctx.Approvers);
            // Indexer keys take the form "attribute/Name" or
            // "attribute/PropertiesTable/attr,attr". Name formats a DN as its RDN value plus the
            // parent path in reverse, so "CN=Bob,OU=Users,DC=x" becomes "Bob (x/Users)".
            Assert.Equal("Bob (x/Users)", ctx.TargetToSet["member/Name"]);
            // The header uses "Display name" because a display name is registered for that
            // attribute on the user class; mail has none, so its raw name is shown.
            Assert.Equal(Table("<td><b>Display name</b></td><td><b>mail</b></td>", "<td>Bob Smith</td><td>bob@x</td>"),
                ctx.TargetToSet["member/PropertiesTable/displayName,mail"]);

            // With a completed-approved task, Approvers shows the task's CompletedBy formatted by
            // DN rather than the directory's display name.
            var approved = new ApprovalTask { Status = TaskStatus.CompletedApproved, CompletedBy = new InitiatorInformation { DN = CarolDN, ObjectSidString = CarolSid } };
            var withTasks = new OperationContext(TaskCreated, op, new TaskCollection { approved }, dir, NotificationTemplateIDs.TaskCreated);
            Assert.Equal("Carol (x/Users)", withTasks.Approvers);
            Assert.Equal(Table("<td><b>mail</b></td>", "<td>carol@x</td>"), withTasks.ApproversProperties["PropertiesTable/mail"]);
            // With no attribute list after "PropertiesTable", the table is replaced by "No data
            // available.".
            Assert.Equal("No data available.", withTasks.ApproversProperties["PropertiesTable"]);

            // Automation-workflow flags make every one of these tokens render empty; concatenating
            // them checks all six at once.
            var off = new OperationContext(NotificationPreviewRequestFlagsHelper.GetFlags("TaskCreated", ArsWorkflowType.AutomationWorkflow),
                op, null, dir, NotificationTemplateIDs.TaskCreated);
            Assert.Equal("", off.Type + off.TemporalSetting + off.TargetObjectDisplayName + off.DescriptionBody + off.Summary + off.Approvers);
        }

        [Fact]
        public void SummaryDescribesEachRequestKind()
        {
            var dir = Directory();
            // Strips line breaks so that each expected summary fits on one line.
            Func<Request, string, string, string> summary = (request, type, objectClass) =>
                new OperationContext(TaskCreated, MakeOperation(request, type, objectClass), null, dir, NotificationTemplateIDs.TaskCreated)
                    .Summary.Replace(Environment.NewLine, "");

            // Concatenating At uses DateTime.ToString in the current culture, the same form the
            // summary uses.
            Assert.Equal("<b>Add members</b><br/>Group: G1 (x/Groups)<br/>Reason: Needed<br/>Member to add: Bob (x/Users)<br/>Temporal membership: Add on: "
                + At + "<br/>", summary(AddBobToGroup(), OperationTypes.GroupMembershipChange, "group"));

            var create = Request.Create("CreateObject");
            create.DN = "CN=Dan,OU=Users,DC=x";
            // "User" comes from the class display name registered in Directory().
            Assert.Equal("<b>Create User</b><br/>Name: Dan (x/Users)<br/>Reason: Needed<br/>", summary(create, OperationTypes.CreateObject, "user"));

            var move = (MoveObjectRequest)Request.Create("MoveObject");
            move.DN = BobDN;
            move.NewContainerDN = "OU=Staff,DC=x";
            // The destination container is formatted the same way as DNs, so "OU=Staff,DC=x"
            // becomes "Staff (x)".
            Assert.Equal("<b>Move User</b><br/>Name: Bob (x/Users)<br/>Move to: Staff (x)<br/>Reason: Needed<br/>", summary(move, OperationTypes.MoveObject, "user"));

            var rename = (ModifyObjectRequest)Request.Create("RenameObject");
            rename.DN = BobDN;
            rename.NewRdn = "CN=Robert";
            // The new RDN is shown as given, prefix included.
            Assert.Equal("<b>Rename User</b><br/>Name: Bob (x/Users)<br/>Rename to: CN=Robert<br/>Reason: Needed<br/>", summary(rename, OperationTypes.RenameObject, "user"));

            var delete = Request.Create("DeleteObject");
            delete.DN = BobDN;
            Assert.Equal("<b>Delete User</b><br/>Name: Bob (x/Users)<br/>Reason: Needed<br/>", summary(delete, OperationTypes.DeleteObject, "user"));
        }

        [Fact]
        public void MembersAddedAndRemovedInOneRequestKeepABlockEachThroughXml()
        {
            var request = (ModifyObjectRequest)Request.Create("ModifyObject");
            request.DN = GroupDN;
            request.Attributes.Add(new ArsAttribute("member", ArsAttributeType.String, ArsAttributeOperation.Add, BobDN));
            request.Attributes.Add(new ArsAttribute("member", ArsAttributeType.String, ArsAttributeOperation.Delete, CarolDN));
            // Round-trips the operation through ToXml and FromXml before checking it, so both the
            // attribute list and the summary are checked after serialization.
            var op = Operation.FromXml(MakeOperation(request, OperationTypes.GroupMembershipChange, "group").ToXml());

            // The two member values stay separate attributes, in their original order and with
            // their own operations.
            Assert.Equal("member Add " + BobDN + ", member Delete " + CarolDN, string.Join(", ",
                ((ModifyObjectRequest)op.Request).Attributes.Select(a => a.Name + " " + a.Operation + " " + a.StringValue)));
            // The summary repeats the header, group and reason lines for each member attribute,
            // once per block.
            Assert.Equal("<b>Add members</b><br/>Group: G1 (x/Groups)<br/>Reason: Needed<br/>Member to add: Bob (x/Users)<br/>"
                + "<b>Remove members</b><br/>Group: G1 (x/Groups)<br/>Reason: Needed<br/>Member to remove: Carol (x/Users)<br/>",
                new OperationContext(TaskCreated, op, null, Directory(), NotificationTemplateIDs.TaskCreated).Summary.Replace(Environment.NewLine, ""));
        }

        [Fact]
        public void SelfMembershipBodyNamesTheRequesterUnlessTheTaskIsCreated()
        {
            var request = (ModifyObjectRequest)Request.Create("ModifyObject");
            request.DN = GroupDN;
            request.Attributes.Add(new ArsAttribute("member", ArsAttributeType.String, ArsAttributeOperation.Delete, BobDN));
            // With self membership and Bob as initiator, the texts speak of the requester leaving
            // rather than naming members.
            var op = MakeOperation(request, OperationTypes.SelfGroupMembershipChange, "group");
            op.Initiator = new InitiatorInformation { DN = BobDN };
            // Same operation under two template IDs: the body names the requester only for the
            // approved template, not for the created one.
            var created = new OperationContext(TaskCreated, op, null, Directory(), NotificationTemplateIDs.TaskCreated);
            var approved = new OperationContext(TaskCreated, op, null, Directory(), NotificationTemplateIDs.TaskApproved);

            Assert.Equal("Leave group", created.Type);
            // With no scheduled-time control, the change is described as immediate.
            Assert.Equal("The requester will leave the group immediately.", created.TemporalSetting);
            Assert.Equal("Request to leave group <b>Group One</b>.", created.DescriptionBody);
            Assert.Equal("<b>Bob Smith</b> requested to leave group <b>Group One</b>.", approved.DescriptionBody);
        }

        [Fact]
        public void MembersNamedBySidResolveThroughTheDirectory()
        {
            var request = (ModifyObjectRequest)Request.Create("ModifyObject");
            request.DN = GroupDN;
            // One Delete attribute holding three forms: a foreign-principal DN, a SID reference to
            // Bob, and a SID reference with no directory object. The description resolves them to
            // the account name, the display name and the account name, joined with "; ".
            request.Attributes.Add(new ArsAttribute("member", ArsAttributeType.String, ArsAttributeOperation.Delete,
                ForeignDN, "<SID=" + BobSid + ">", "<SID=" + UnknownSid + ">"));
            // A schedule value of "never" becomes "never be removed" in the temporal text and
            // "Never remove" in the summary.
            request.Controls.Add(ArsControl.Create(ControlNames.ScheduledOperationSetTime, "never"));
            var ctx = new OperationContext(TaskCreated, MakeOperation(request, OperationTypes.GroupMembershipChange, "group"),
                null, Directory(), NotificationTemplateIDs.TaskCreated);

            Assert.Equal("The members will never be removed from the group.", ctx.TemporalSetting);
            Assert.Equal("Request to remove <b>OTHER\\admin; Bob Smith; OTHER\\seven</b> from group <b>Group One</b>.", ctx.DescriptionBody);
            Assert.Equal("<b>Remove members</b><br/>Group: G1 (x/Groups)<br/>Reason: Needed<br/>"
                + "Member to remove: " + ForeignSid + " (x/ForeignSecurityPrincipals)<br/>Member to remove: Bob (x/Users)<br/>"
                + "Member to remove: OTHER\\seven<br/>Temporal membership: Never remove<br/>", ctx.Summary.Replace(Environment.NewLine, ""));
        }

        [Fact]
        public void TaskTokensDescribeApproversEscalationAndOptions()
        {
            // Carol completes the task and is also the first designated approver; Bob is the
            // second.
            var task = new ApprovalTask { ID = "1-5-1", CompletedBy = new InitiatorInformation { DN = CarolDN, ObjectSidString = CarolSid } };
            task.Approvers.Add(new ObjectInformation { DN = CarolDN, ObjectSidString = CarolSid });
            task.Approvers.Add(new ObjectInformation { DN = BobDN, ObjectSidString = BobSid });
            // Two escalation levels; EscalationLevelNumber = 1 selects the second level, whose
            // cause, reason and initiator feed the escalation tokens.
            task.AddEscalationLevel(new EscalationLevel(0));
            task.AddEscalationLevel(new EscalationLevel(1)
            {
                EscalationCause = ApprovalEscalationCause.Timeout, EscalationReason = "No answer",
                EscalationInitiator = new InitiatorInformation { DN = AliceDN }
            });
            task.EscalationLevelNumber = 1;
            var ctx = new TaskContext(TaskCreated, task, Directory());

            // Designated approvers are joined with ", " in the order they were added.
            Assert.Equal("Carol (x/Users), Bob (x/Users)", ctx.DesignatedApprovers);
            Assert.Equal(Table("<td><b>Display name</b></td>", "<td>Carol Jones</td>", "<td>Bob Smith</td>"),
                ctx.DesignatedApproversProperties["PropertiesTable/displayName"]);
            Assert.Equal("Carol Jones", ctx.ApproverDisplayName);
            // CompletedByProperty reads directory attributes of the object that completed the
            // task.
            Assert.Equal("carol@x", ctx.CompletedByProperty["mail"]);
            Assert.Equal("Timeout", ctx.EscalationCause);
            Assert.Equal("No answer", ctx.EscalationReason);
            Assert.Equal("Alice (x/Users)", ctx.EscalationInitiatorDisplayName);
            Assert.Equal("Basic", ctx.ConfigurationOptions);
            // The same context reports "Advanced" after a button is added, so ConfigurationOptions
            // is worked out from the task each time it is read, not fixed at construction.
            task.RFIButtons.Add(new ActionButtonDefinition { DisplayName = "Accept", Action = ApprovalButtonActions.Complete, Show = true });
            Assert.Equal("Advanced", ctx.ConfigurationOptions);

            var workflowEvent = NotificationPreviewRequestFlagsHelper.GetFlags("OnSuccess", ArsWorkflowType.ChangeWorkflow);
            // Under OnSuccess flags the task tokens render empty.
            Assert.Equal("", new TaskContext(workflowEvent, task, Directory()).DesignatedApprovers);

            // The reply intros are HTML-encoded, so "<yes>" becomes "&lt;yes&gt;"; under OnSuccess
            // flags they come back empty.
            var message = new ApprovalMailMessageContext(TaskCreated) { ReplyApproveIntro = "Reply <yes>", ReplyRejectIntro = "No", ReplyEscalateIntro = "Up" };
            Assert.Equal("Reply &lt;yes&gt;|No|Up", message.ReplyApproveIntro + "|" + message.ReplyRejectIntro + "|" + message.ReplyEscalateIntro);
            Assert.Equal("", new ApprovalMailMessageContext(workflowEvent) { ReplyApproveIntro = "Reply" }.ReplyApproveIntro);
        }

        [Fact]
        public void WebLinksPointIntoTheWebInterface()
        {
            // Leading and trailing spaces around the base address are trimmed, and query
            // separators are written as "&amp;" because the links go into HTML.
            var web = new WebUIContext(TaskCreated, "1-5", "1-5-1", " https://ars.x/Web ", false);
            const string task = "https://ars.x/Web/Approval/SearchResult.aspx?TaskID=TASK_BY_ID&amp;itemID=1-5-1";
            Assert.Equal("https://ars.x/Web/Approval/SearchResult.aspx?TaskID=QUICK_SEARCH&amp;itemID=1-5", web.OperationDetailsURL);
            Assert.Equal(task, web.TaskDetailsURL);
            Assert.Equal(task + "&amp;Action=approve", web.ApproveTaskURL);
            Assert.Equal(task + "&amp;Action=reject", web.RejectTaskURL);
            Assert.Equal(task + "&amp;Action=escalate", web.EscalateTaskURL);
            Assert.Equal("https://ars.x/Web/Approval/SearchResult.aspx?TaskID=TASKS_TO_COMPLETE", web.PendingTasksURL);
            Assert.Equal("https://ars.x/Web/ARS/Dialogs/RunHistoryFragment.aspx?runId=1-5", web.WorkflowRunHistoryURL);

            // A relative base address produces no links at all; every URL token is empty.
            var relative = new WebUIContext(TaskCreated, "1-5", "1-5-1", "Web/", false);
            Assert.Equal("", relative.OperationDetailsURL + relative.TaskDetailsURL + relative.ApproveTaskURL + relative.RejectTaskURL
                + relative.EscalateTaskURL + relative.PendingTasksURL + relative.WorkflowRunHistoryURL);
            // With the last argument true, the approve link becomes the
            // ApprovalLinkIds.ApproveLink identifier instead of a URL.
            Assert.Equal(ApprovalLinkIds.ApproveLink, new WebUIContext(TaskCreated, "1-5", "1-5-1", null, true).ApproveTaskURL);
        }

        [Fact]
        public void WorkflowAndActivityTokensDescribeTheRun()
        {
            var task = new WorkflowTask { ID = "7" };
            var data = task.WorkflowData;
            // Maps activity IDs to display names and sets the workflow name "Onboard" with "root"
            // as the root activity.
            data.Initialize(new Dictionary<string, string> { { "root", "Root" }, { "save1", "Save user" }, { "create1", "Create user" } }, "Onboard", "root");
            var at = new DateTime(2024, 3, 1, 10, 0, 0, DateTimeKind.Utc);
            // The root activity's time and completion cause drive the workflow Subject and
            // Summary; the time is UTC and is formatted by GetFormattedUtcTime.
            data.Activities.Get("root").ModificationTime = at;
            data.Activities.Get("root").CompletionCause = ArActivityCompletionCause.Success;
            // A parameter whose default value holds two entries; the token joins them as "Sales;
            // HR".
            var dept = new WorkflowParameterDefinition { Name = "Dept", Syntax = "String", DefaultValue = new WorkflowParameterValueDefinition() };
            dept.DefaultValue.Values.Add(new WorkflowParameterValue { Value = "Sales" });
            dept.DefaultValue.Values.Add(new WorkflowParameterValue { Value = "HR" });
            data.Parameters.Add(dept);
            var saved = new SimpleArsAttributeCollection();
            saved.Add(Str("title", "Clerk"));
            // Saved properties are stored under the activity ID "save1" but looked up by the
            // activity name "Save user".
            data.SetSavedObjectProperties("save1", saved);
            var op = new Operation { Request = Request.Create("RunScheduledWorkflow"), Initiator = new InitiatorInformation { DN = AliceDN } };

            var workflow = new WorkflowNotificationContext(NotificationPreviewRequestFlagsHelper.GetFlags("OnSuccess", ArsWorkflowType.ChangeWorkflow),
                task, op, Directory(), true);
            string time = WebUtility.HtmlEncode(MailNotificationHelpers.GetFormattedUtcTime(at));
            Assert.Equal("Workflow Onboard completed at " + time, workflow.Subject);
            Assert.Equal("Workflow Onboard completed successfully at " + time + ".", workflow.Summary);
            // The parameter is defined as "Dept" and looked up as "dept", so this lookup ignores
            // case.
            Assert.Equal("Sales; HR", workflow.ParameterValue["dept"]);
            Assert.Equal("Clerk", workflow.SavedObjectProperties("Save user").Property("title"));
            Assert.Equal("Alice &amp; Co", workflow.InitiatorDisplayName);
            // Adding the automation-workflow flag empties the subject, even with a null directory.
            Assert.Equal("", new WorkflowNotificationContext(TaskCreated | NotificationPreviewRequestFlags.AutomationWorkflow, task, op, null, true).Subject);

            var create = data.Activities.Get("create1");
            create.ModificationTime = at;
            // The target DN is written as a path here, "x/Users/Bob", unlike the name-and-path
            // form used in operation tokens.
            create.IsActivityWithTarget = true;
            create.TargetObjectDn = BobDN;
            create.CompletionCause = ArActivityCompletionCause.Error;
            create.ErrorMessage = "Denied";
            var activity = new ActivityNotificationContext(NotificationPreviewRequestFlagsHelper.GetFlags("OnActivityError", ArsWorkflowType.ChangeWorkflow), data, "create1");
            Assert.Equal("Activity Create user finished at " + time, activity.Subject);
            Assert.Equal("Activity Create user failed at " + time + ". Error: Denied. Target: x/Users/Bob. Workflow: Onboard.", activity.Summary);
            // OnSuccess flags do not apply to an activity context, so even its Name token is
            // empty.
            Assert.Equal("", new ActivityNotificationContext(NotificationPreviewRequestFlagsHelper.GetFlags("OnSuccess", ArsWorkflowType.ChangeWorkflow), data, "create1").Name);
        }
    }
}
