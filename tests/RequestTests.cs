/*
 * Round-trip and behaviour tests for the request, task and record types of the workflow service.
 * Requests pass through RoundTrip, which relies on Request.FromXml choosing the concrete class
 * from the XML, so the providers registered in the constructor must know each type. Beyond
 * serialization, the tests cover Operation cloning and the initiator-cancel control, operation
 * type detection, approval escalation and reassignment history with weekday-based expiry, mail
 * message and change-history filter XML, conversion from LDAP filters, and refusal of unknown
 * types. The constants at the top are shared fixture DNs and one fixed UTC time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net.Mail;
using System.Xml;
using System.Xml.Serialization;
using ActiveRoles.Service;
using ActiveRoles;
using ActiveRoles.Common.Services;
using ActiveRoles.Common.Services.Configuration;
using ActiveRoles.Requests;
using Xunit;
using Task = ActiveRoles.Common.Services.Task;

namespace Security.Tests
{
    public class RequestTests
    {
        private const string Bob = "CN=Bob,OU=Users,DC=x";
        private const string Group = "CN=Staff,OU=Groups,DC=x";
        /// <summary>
        /// A Monday at 9:00 UTC, used both as a filter value and as an expiration time so equality
        /// checks are exact.
        /// </summary>
        private static readonly DateTime Monday = new DateTime(2024, 1, 1, 9, 0, 0, DateTimeKind.Utc);

        public RequestTests()
        {
            Request.RegisterRequestTypeProvider(DefaultRequestTypeProvider.Instance);
            Request.RegisterRequestTypeProvider(WorkflowRequestTypeProvider.Instance);
        }

        /// <summary>
        /// Serializes, parses back through the type-dispatching Request.FromXml, then casts, so a
        /// wrong concrete type fails the cast.
        /// </summary>
        private static T RoundTrip<T>(T request) where T : Request
        {
            return (T)Request.FromXml(request.ToXml());
        }

        /// <summary>
        /// Wraps DNs into an ObjectInformationList. With no arguments it gives an empty list.
        /// </summary>
        private static ObjectInformationList People(params string[] dns)
        {
            var list = new ObjectInformationList();
            list.AddRange(dns.Select(dn => new ObjectInformation { DN = dn }));
            return list;
        }

        [Fact]
        public void WorkflowRequestsRoundTripThroughXml()
        {
            var search = OperationSearchRequest.Create();
            // A composite AND of an equality match and a date comparison. The DateTime subfilter
            // must come back as an equal DateTime value.
            search.Filter = WorkflowObjectFilter.CreateComposite(WorkflowObjectFilterOperator.And,
                WorkflowObjectFilter.CreateComparison("status", WorkflowObjectFilterOperator.EqualityMatch, "Pending"),
                WorkflowObjectFilter.CreateComparison("created", WorkflowObjectFilterOperator.GreaterOrEqual, Monday));
            search.PageSize = 25;
            search.ViewName = WorkflowObjectViewNames.MyOperations;
            search.IncludeTasks = true;
            search.Cookie = "page2";
            var searchBack = RoundTrip(search);
            // The scalar values are compared as one array, so a mismatch shows them all at once.
            // The ViewName constants equal their plain names.
            Assert.Equal(new object[] { 25, "MyOperations", true, "page2" },
                new object[] { searchBack.PageSize, searchBack.ViewName, searchBack.IncludeTasks, searchBack.Cookie });
            Assert.Equal(WorkflowObjectFilterOperator.And, searchBack.Filter.Operator);
            Assert.Equal("Pending", searchBack.Filter.Subfilters[0].Value);
            Assert.Equal(Monday, searchBack.Filter.Subfilters[1].Value);
            // Clone copies subfilters together with their typed values.
            Assert.Equal(Monday, search.Filter.Clone().Subfilters[1].Value);

            var taskSearch = WorkflowTaskSearchRequest.Create();
            // An attribute-present filter must keep its name and report IsAttributeFilter after
            // the round trip.
            taskSearch.Filter = WorkflowObjectFilter.CreateAttributePresent("approver");
            taskSearch.PageSize = 10;
            taskSearch.ViewName = WorkflowObjectViewNames.PendingTasks;
            taskSearch.IncludeOperations = true;
            var taskSearchBack = RoundTrip(taskSearch);
            Assert.Equal("approver", taskSearchBack.Filter.Name);
            Assert.True(taskSearchBack.Filter.IsAttributeFilter);
            Assert.Equal(new object[] { 10, "PendingTasks", true },
                new object[] { taskSearchBack.PageSize, taskSearchBack.ViewName, taskSearchBack.IncludeOperations });

            var taskAction = ExecuteTaskActionRequest.Create();
            taskAction.TaskID = "3-1024-1";
            taskAction.Action = "Approve";
            // Parameters is a name-to-value map and Attributes an attribute collection. Both must
            // survive the round trip.
            taskAction.Parameters["reason"] = "fine";
            taskAction.Attributes.Add(new ArsAttribute("department", ArsAttributeType.String, ArsAttributeOperation.Replace, "Sales"));
            var taskActionBack = RoundTrip(taskAction);
            Assert.Equal("3-1024-1", taskActionBack.TaskID);
            Assert.Equal("Approve", taskActionBack.Action);
            Assert.Equal("fine", taskActionBack.Parameters["reason"]);
            Assert.Equal("Sales", taskActionBack.Attributes.GetStringValue("department"));

            var operationAction = ExecuteOperationActionRequest.Create();
            operationAction.OperationID = "3-1024";
            operationAction.Action = "Cancel";
            operationAction.Parameters["reason"] = "wrong group";
            var operationActionBack = RoundTrip(operationAction);
            Assert.Equal("3-1024", operationActionBack.OperationID);
            Assert.Equal("Cancel", operationActionBack.Action);
            Assert.Equal("wrong group", operationActionBack.Parameters["reason"]);

            var dataSearch = ApplicationDataSearchRequest.Create();
            dataSearch.Filter = WorkflowObjectFilter.CreatePresent("guid");
            dataSearch.PageSize = 5;
            var dataSearchBack = RoundTrip(dataSearch);
            Assert.Equal("guid", dataSearchBack.Filter.Name);
            Assert.Equal(5, dataSearchBack.PageSize);

            var save = SaveApplicationDataRequest.Create();
            // Application data carries an arbitrary XML document that is embedded in the request
            // XML and parsed back.
            var data = new XmlDocument();
            data.LoadXml("<Settings><Color>red</Color></Settings>");
            save.ApplicationData = new ApplicationData { Guid = Guid.NewGuid(), Data = data };
            var saveBack = RoundTrip(save);
            Assert.Equal(save.ApplicationData.Guid, saveBack.ApplicationData.Guid);
            Assert.Equal("red", saveBack.ApplicationData.Data.DocumentElement.InnerText);

            var preview = NotificationTemplatePreviewRequest.Create();
            preview.Format = "Text";
            preview.IsSingleTitle = false;
            preview.IsMultiBody = true;
            preview.TasksCount = 2;
            preview.WiUrl = "https://wi/x";
            var previewBack = RoundTrip(preview);
            Assert.Equal(new object[] { "Text", false, true, 2, "https://wi/x" },
                new object[] { previewBack.Format, previewBack.IsSingleTitle, previewBack.IsMultiBody, previewBack.TasksCount, previewBack.WiUrl });
            // The response is serialized together with its owning request and loaded into the
            // copy's response, the same way Render reads a host reply.
            preview.Response.HtmlText = "<p>Hi</p>";
            preview.Response.ReplyApproveIntro = "Approve:";
            previewBack.Response.InitFromXml(preview.Response.ToXml(preview), previewBack);
            Assert.Equal("<p>Hi</p>", previewBack.Response.HtmlText);
            Assert.Equal("Approve:", previewBack.Response.ReplyApproveIntro);

            // Response elements use a lower-case requestId element, read here by a plain
            // XmlSerializer over a list.
            var started = (List<ApprovalInitiationResponse>)new XmlSerializer(typeof(List<ApprovalInitiationResponse>)).Deserialize(new StringReader(
                "<ArrayOfApprovalInitiationResponse><ApprovalInitiationResponse><requestId>7</requestId></ApprovalInitiationResponse>"
                + "<ApprovalInitiationResponse><requestId>8</requestId></ApprovalInitiationResponse></ArrayOfApprovalInitiationResponse>"));
            Assert.Equal(new[] { "7", "8" }, started.Select(r => r.RequestId));
        }

        [Fact]
        public void OperationWithDirectoryRequestRoundTripsAndClones()
        {
            // Request.Create builds the concrete class from its type name.
            var request = (ModifyObjectRequest)Request.Create("ModifyObject");
            request.DN = Group;
            request.Attributes.Add(new ArsAttribute("member", ArsAttributeType.String, ArsAttributeOperation.Add, Bob));
            var operation = new Operation
            {
                Request = request,
                Initiator = new InitiatorInformation { DN = Bob },
                Target = new ObjectInformation { DN = Group },
            };
            operation.ID = "3-1024";
            operation.OperationReason = "joins the team";

            // The XML round trip and Clone must yield the same operation data.
            foreach (Operation copy in new[] { Operation.FromXml(operation.ToXml()), operation.Clone() })
            {
                var copied = (ModifyObjectRequest)copy.Request;
                Assert.Equal("3-1024", copy.ID);
                Assert.Equal("joins the team", copy.OperationReason);
                Assert.Equal(Group, copied.DN);
                Assert.Equal(Bob, copied.Attributes["member"].StringValue);
                Assert.Equal(ArsAttributeOperation.Add, copied.Attributes["member"].Operation);
                Assert.Equal(Bob, copy.Initiator.DN);
                Assert.Equal(Group, copy.Target.DN);
                // Adding the initiator's own DN to a group's member attribute is detected as a
                // self membership change.
                Assert.Equal(OperationTypes.SelfGroupMembershipChange, OperationTypes.DetectOperationType(copied, copy.Initiator));
            }

            // Cancel by the initiator is allowed by default. Clearing it writes the
            // InitiatorCannotCancelOperation control onto the request as True, so the setting
            // lives in the request's controls.
            Assert.True(operation.AllowInitiatorCancelOperation);
            operation.AllowInitiatorCancelOperation = false;
            Assert.Equal("True", request.Controls.GetString("InitiatorCannotCancelOperation"));
            Assert.False(operation.AllowInitiatorCancelOperation);
            // Cloning an operation that has no request works and keeps Request null.
            Assert.Null(new Operation().Clone().Request);

            var admin = new InitiatorInformation { DN = "CN=Admin,OU=Users,DC=x" };
            // The same request sent by a different initiator is an ordinary membership change.
            Assert.Equal(OperationTypes.GroupMembershipChange, OperationTypes.DetectOperationType(request, admin));
            // Display names depend on both the operation type and the attribute operation.
            Assert.Equal("Join group", OperationTypes.GetDisplayName(OperationTypes.SelfGroupMembershipChange, ArsAttributeOperation.Add));
            Assert.Equal("Remove members from group", OperationTypes.GetDisplayName(OperationTypes.GroupMembershipChange, ArsAttributeOperation.Remove));
        }

        [Fact]
        public void TasksAndActionRecordsRoundTripThroughXml()
        {
            // The last dash-separated part of the ID is expected back as IntegerID after the round
            // trip.
            var approval = new ApprovalTask { ID = "3-1024-1", Status = TaskStatus.Active, EscalationLevelNumber = 1 };
            approval.Approvers.AddRange(People("CN=Ann,OU=Users,DC=x"));
            var first = new EscalationLevel(0) { AllowReassignment = true };
            first.Approvers.AddRange(People("CN=Ann,OU=Users,DC=x"));
            approval.AddEscalationLevel(first);
            // Level 1 records a timeout escalation and an expiration time. Since
            // EscalationLevelNumber is 1, that time becomes the task's ApprovalExpirationTime.
            approval.AddEscalationLevel(new EscalationLevel(1) { EscalationCause = ApprovalEscalationCause.Timeout, ScheduledExpirationTime = Monday });
            approval.RFIButtons.Add(new ActionButtonDefinition { DisplayName = "Approve", Action = ApprovalButtonActions.Complete, Show = true });
            approval.RFIButtons.Add(new ActionButtonDefinition { DisplayName = "Reject", Action = ApprovalButtonActions.Reject, Show = true });
            var status = new TaskNotificationStatusRecord { Event = "TaskCreated" };
            status.AddRecipientAddress(MailAddressTypes.Cc, new MailAddress("ann@x.com"));
            approval.NotificationStatus.Add(status);

            // Task.FromXml must pick ApprovalTask from the XML.
            var approvalBack = Assert.IsType<ApprovalTask>(Task.FromXml(approval.ToXml()));
            Assert.Equal(1, approvalBack.IntegerID);
            Assert.Equal(TaskStatus.Active, approvalBack.Status);
            Assert.Equal("CN=Ann,OU=Users,DC=x", approvalBack.Approvers.Single().DN);
            Assert.True(approvalBack.GetEscalationLevel(0).AllowReassignment);
            Assert.Equal("CN=Ann,OU=Users,DC=x", approvalBack.GetEscalationLevel(0).Approvers.Single().DN);
            Assert.Equal(ApprovalEscalationCause.Timeout, approvalBack.GetLastEscalationCause());
            Assert.Equal(Monday, approvalBack.ApprovalExpirationTime);
            Assert.True(approvalBack.IsConfigurationOptionsBasic);
            // A Cc recipient recorded on a notification status comes back under CcAddresses.
            Assert.Equal("ann@x.com", approvalBack.NotificationStatus.Single().CcAddresses.Single().Address);

            var workflow = new WorkflowTask { ID = "3-1024-2", CurrentActivityName = "Approval 1", WorkflowInstanceID = Guid.NewGuid() };
            var workflowBack = Assert.IsType<WorkflowTask>(Task.FromXml(workflow.ToXml()));
            Assert.Equal("Approval 1", workflowBack.CurrentActivityName);
            Assert.Equal(workflow.WorkflowInstanceID, workflowBack.WorkflowInstanceID);

            var notification = new NotificationTask { ID = "3-1024-3", WorkflowTaskID = Guid.NewGuid() };
            var notificationBack = Assert.IsType<NotificationTask>(Task.FromXml(notification.ToXml()));
            // The ID ending in 3 gives IntegerID 3.
            Assert.Equal(3, notificationBack.IntegerID);
            Assert.Equal(notification.WorkflowTaskID, notificationBack.WorkflowTaskID);

            var taskAction = ExecuteTaskActionRequest.Create();
            taskAction.TaskID = "3-1024-1";
            taskAction.Action = "Approve";
            // Action records hold the initiator and the action request, and restore the typed
            // request from XML.
            var taskRecord = TaskActionRecord.FromXml(new TaskActionRecord { Initiator = new InitiatorInformation { DN = Bob }, Request = taskAction }.ToXml());
            Assert.Equal(Bob, taskRecord.Initiator.DN);
            Assert.Equal("3-1024-1", taskRecord.Request.TaskID);

            var operationAction = ExecuteOperationActionRequest.Create();
            operationAction.OperationID = "3-1024";
            operationAction.Action = "Cancel";
            var operationRecord = OperationActionRecord.FromXml(new OperationActionRecord { Initiator = new InitiatorInformation { DN = Bob }, Request = operationAction }.ToXml());
            Assert.Equal(Bob, operationRecord.Initiator.DN);
            Assert.Equal("Cancel", operationRecord.Request.Action);
        }

        [Fact]
        public void ApprovalTaskHelperKeepsLevelsEscalationsAndReassignments()
        {
            var task = new ApprovalTask();
            var admin = new InitiatorInformation { DN = "CN=Admin,OU=Users,DC=x" };
            // A new task has no escalation cause, and a reassignment before any level exists
            // throws.
            Assert.Equal(ApprovalEscalationCause.None, task.GetLastEscalationCause());
            Assert.Throws<InvalidOperationException>(() => task.AddReassignmentData(People(), admin, "none", Monday));

            // One weekday from a Friday morning expires on Monday morning.
            var friday = new DateTime(2024, 1, 5, 9, 0, 0, DateTimeKind.Utc);
            // The period is given in ticks. The expected times below show it counted in weekdays
            // from the start time.
            var firstDefinition = new EscalationLevelDefinition(0)
            {
                AllowReassignment = true,
                ScheduledExpirationAction = "Escalate",
                ScheduledExpirationPeriod = TimeSpan.FromDays(1).Ticks,
            };
            // The first level takes its flags and expiration action from the definition and counts
            // its period from the given time.
            task.CreateFirstApprovalLevel(firstDefinition, People("CN=Ann,OU=Users,DC=x"), friday);
            Assert.Equal(0, task.GetCurrentLevel().LevelNumber);
            // Friday 9:00 plus one weekday skips Saturday and Sunday and gives Monday 9:00.
            Assert.Equal(new DateTime(2024, 1, 8, 9, 0, 0, DateTimeKind.Utc), task.ApprovalExpirationTime);
            Assert.True(task.AllowReassignment);
            Assert.False(task.AllowEscalationOnDemand);
            Assert.Equal("Escalate", task.GetLastScheduledExpirationAction());
            // Four weekdays from a Friday morning pass the weekend and expire on Thursday morning.
            var fourDays = new ApprovalTask();
            fourDays.CreateFirstApprovalLevel(new EscalationLevelDefinition(0) { ScheduledExpirationPeriod = TimeSpan.FromDays(4).Ticks }, People(), friday);
            Assert.Equal(new DateTime(2024, 1, 11, 9, 0, 0, DateTimeKind.Utc), fourDays.ApprovalExpirationTime);

            // Level 1 is created by escalation: the initiator, the reason and the cause are
            // recorded with it, and its definition has no expiration period.
            task.CreateApprovalLevel(new EscalationLevelDefinition(1) { AllowEscalationOnDemand = true }, People("CN=Boss,OU=Users,DC=x"),
                friday.AddDays(3), admin, "too slow", ApprovalEscalationCause.Timeout);
            // The test sets EscalationLevelNumber so that level 1 is read as the current level.
            task.EscalationLevelNumber = 1;
            // With no period on the current level there is no expiration time, and the remaining
            // time is TimeSpan.MaxValue.
            Assert.Null(task.ApprovalExpirationTime);
            Assert.Equal(TimeSpan.MaxValue, task.GetRemainingEscalationTime());
            Assert.True(task.AllowEscalationOnDemand);
            Assert.Equal(ApprovalEscalationCause.Timeout, task.GetConsolidatedEscalationCause());
            Assert.Same(admin, task.GetLastEscalationInitiator());
            // The last action is still the scheduled Escalate action until a reassignment is
            // recorded.
            Assert.Equal("Escalate", task.GetLastActionInfo().Action);
            // The delegation property is null before any reassignment.
            Assert.Null(task.GetIsDelegatedProperty());

            task.AddReassignmentData(People("CN=Carl,OU=Users,DC=x"), admin, "on leave", friday.AddDays(4));
            // After a reassignment the delegation property is the string true.
            Assert.Equal("true", task.GetIsDelegatedProperty());
            Assert.Same(admin, task.GetLastReassignmentInitiator());
            // Only the approvers added by the latest reassignment are returned.
            Assert.Equal("CN=Carl,OU=Users,DC=x", task.GetLastAddedApprovers().Single().DN);
            Assert.Equal("Reassign", task.GetLastActionInfo().Action);
            Assert.Equal("on leave", task.GetLastActionInfo().Reason);
        }

        [Fact]
        public void MailMessageFilterAndLdapFilterConvert()
        {
            var mail = new ArsMailMessage { From = new MailAddress("ars@x.com", "ARS"), Subject = "Approval needed", TextBody = "Please approve." };
            mail.To.Add(new MailAddress("ann@x.com"));
            mail.Bcc.Add(new MailAddress("audit@x.com"));
            var html = new XmlDocument();
            html.LoadXml("<html xmlns=\"http://www.w3.org/1999/xhtml\"><body>Please approve.</body></html>");
            mail.HtmlBody = html;
            var mailBack = ArsMailMessage.FromXml(mail.ToXml());
            Assert.Equal("ARS", mailBack.From.DisplayName);
            Assert.Equal("ann@x.com", mailBack.To.Single().Address);
            Assert.Equal("audit@x.com", mailBack.Bcc.Single().Address);
            // A Cc list that was never filled stays empty after the round trip.
            Assert.Empty(mailBack.Cc);
            Assert.Equal("Approval needed", mailBack.Subject);
            Assert.Equal("Please approve.", mailBack.TextBody);
            Assert.Equal("Please approve.", mailBack.HtmlBody.DocumentElement.InnerText);
            // A body with an XML declaration and an empty internal subset keeps its root element.
            var strict = new XmlDocument { XmlResolver = StaticDtdResolver.Instance };
            strict.LoadXml("<?xml version=\"1.0\"?><!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\" []>"
                + "<html xmlns=\"http://www.w3.org/1999/xhtml\"><head><title>Approval</title></head><body><p>Please approve.</p></body></html>");
            mail.ArsResolver = StaticDtdResolver.Instance;
            mail.HtmlBody = strict;
            // InnerText joins the title and body text, which shows the whole html element was
            // kept.
            Assert.Equal("ApprovalPlease approve.", mail.HtmlBody.DocumentElement.InnerText);

            var filter = new ChangeHistoryLogFilter();
            var users = new ChangeHistoryLogClassFilter("user");
            users.Attributes.Add("department");
            filter.Classes.Add(users);
            var filterBack = ChangeHistoryLogFilter.FromXml(filter.ToXml());
            // A filter that lists classes is not AllClasses, and class filters are looked up by
            // class name.
            Assert.False(filterBack.Classes.AllClasses);
            Assert.Equal("department", filterBack.Classes["user"].Attributes.Single());
            // Setting AllClasses must also survive the XML round trip.
            filter.Classes.AllClasses = true;
            Assert.True(ChangeHistoryLogFilter.FromXml(filter.ToXml()).Classes.AllClasses);

            var ldap = new LdapFilter
            {
                Operator = WorkflowObjectFilterOperator.Or,
                Subfilters = new List<LdapFilter>
                {
                    new LdapFilter { Name = "status", Operator = WorkflowObjectFilterOperator.EqualityMatch, Value = "Pending" },
                    new LdapFilter { Name = "id", Operator = WorkflowObjectFilterOperator.Present },
                },
            };
            // Conversion keeps the operator and the order and values of subfilters. A leaf present
            // filter gets an empty subfilter list rather than null.
            var converted = WorkflowObjectFilter.ConvertFromLdapFilter(ldap);
            Assert.Equal(WorkflowObjectFilterOperator.Or, converted.Operator);
            Assert.Equal(new[] { "status", "id" }, converted.Subfilters.Select(f => f.Name));
            Assert.Equal("Pending", converted.Subfilters[0].Value);
            Assert.Equal(WorkflowObjectFilterOperator.Present, converted.Subfilters[1].Operator);
            Assert.Empty(converted.Subfilters[1].Subfilters);
        }

        [Fact]
        public void UnknownRootAndUnknownRequestTypeAreRefused()
        {
            // An unknown root element is refused by both the request parser and the task parser.
            Assert.Throws<InvalidOperationException>(() => Request.FromXml("<Unknown xmlns=\"urn:x\"/>"));
            Assert.Throws<InvalidOperationException>(() => Task.FromXml("<Unknown xmlns=\"urn:x\"/>"));
            // Creating a request type that no provider knows throws NotSupportedException.
            Assert.Throws<NotSupportedException>(() => Request.Create("NoSuchRequest"));
        }
    }
}
