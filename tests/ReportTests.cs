/*
 * Tests for execution reports, workflow state data, activity status mapping and deprovisioning
 * records. Each is checked in memory and again after a pass through the shared
 * Request.XmlSerializer. ThroughXml serializes an object and deserializes it as the requested
 * type, which is how most round trips here are done. Request type providers are registered per
 * test, as in the other request tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ActiveRoles;
using ActiveRoles.Common.Services;
using ActiveRoles.Requests;
using ActiveRoles.XmlObjects;
using Xunit;

namespace Security.Tests
{
    public class ReportTests
    {
        public ReportTests()
        {
            Request.RegisterRequestTypeProvider(DefaultRequestTypeProvider.Instance);
            Request.RegisterRequestTypeProvider(WorkflowRequestTypeProvider.Instance);
        }

        /// <summary>
        /// Serializes with Request.XmlSerializer and reads the text back as T, so every type under
        /// test must be known to that serializer.
        /// </summary>
        private static T ThroughXml<T>(object xmlObject)
        {
            return (T)Request.XmlSerializer.Deserialize(typeof(T), Request.XmlSerializer.Serialize(xmlObject));
        }

        [Fact]
        public void ExecutionReportCollectsItemsAndRoundTripsThroughXml()
        {
            var report = new ExecutionReport();
            // A context must be set before GetCurrentSection is used, as the next test shows. Its
            // workflow ID names the section, and its DN becomes the activity target.
            report.SetExecutionReportContext(new ExecutionReportContext("wf1", "Approval", Guid.NewGuid(), true, "CN=John,OU=Sales,DC=corp,DC=com"));
            // Items added through the IEDSReport view, the IEDSReportEx view and the class itself
            // all go into the same current section.
            IEDSReportSection section = ((IEDSReport)report).GetCurrentSection();
            section.AddTextItem("Note", "started");
            section.AddAttributeItem("title", ArsAttributeType.String, "Clerk", "Manager");
            section.AddObjectItem("CN=Sales,DC=corp,DC=com", "Sales", "added", ExecutionReportObjectItemType.DN);
            IEDSReportSectionEx sectionEx = ((IEDSReportEx)report).GetCurrentSection();
            // Both interfaces hand back the very same section object.
            Assert.Same(section, sectionEx);
            report.GetCurrentSection().AddOperationItem("op1", new ReportOperationFragment { ID = "42", Type = "Modify" });
            // Adding ordinary items leaves the section status at None.
            Assert.Equal(ExecutionReportItemStatus.None, section.Status);
            // Marking one item Failed raises the section status to Failed, so the section status
            // follows its items.
            sectionEx.AddTextItem("custom").Status = ExecutionReportItemStatus.Failed;
            Assert.Equal(ExecutionReportItemStatus.Failed, section.Status);

            var back = ExecutionReport.FromXmlObject((XmlExecutionReport)Request.XmlSerializer.Deserialize(
                Request.XmlSerializer.Serialize(report.ToXmlObject())));
            // Section lookup ignores case, since the section was created for wf1.
            var s = back.GetSection("WF1");
            // ActivityTarget is the friendly name built from the context DN: CN, then the DNS
            // domain and the OU path.
            Assert.Equal("John (corp.com/Sales)", s.ActivityTarget);
            // Item IDs keep insertion order. A text item added without an ID gets a generated one,
            // and attribute and object items go into the default table and list.
            Assert.Equal(new[] { "TextItem1", "DefaultAttributeTableID", "DefaultObjectListID", "op1", "custom" }, s.GetAllItemIDs());
            // Item lookup by ID also ignores case.
            Assert.Equal("started", s.GetTextItem("textitem1").Description);
            Assert.Equal("Manager", s.GetAttributeTableItem("DefaultAttributeTableID").GetAttributeItem("title").NewValues[0]);
            Assert.Equal("Sales", ((ExecutionReportObjectListItem)s.GetObjectListItem("DefaultObjectListID")).Objects[0].DisplayName);
            Assert.Equal(ExecutionReportItemStatus.Failed, s.Status);
            // FindById matches OP1 to op1 regardless of case. FindByOperationId finds the item
            // through the ID of its operation fragment.
            Assert.Equal("42", ((IEDSReportOperationItem)back.FindById("OP1").Single()).OperationID);
            Assert.Equal("op1", back.FindByOperationId("42").Single().ID);
        }

        [Fact]
        public void ExecutionReportNeedsAContextAndUniqueSections()
        {
            var report = new ExecutionReport();
            // With no context there is no current section, and the call throws
            // ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => ((IEDSReport)report).GetCurrentSection());
            report.AddSection("a");
            // Section names that differ only in case count as duplicates.
            Assert.Throws<InvalidOperationException>(() => report.AddSection("A"));
        }

        [Fact]
        public void WorkflowDataRunsThroughItsStatesAndRoundTrips()
        {
            var data = new ArWorkflowData();
            // Registers the approve1 activity with its display name. The workflow starts in the
            // Creating state.
            data.Initialize(new Dictionary<string, string> { { "approve1", "Approve changes" } }, "Change", "root");
            Assert.Equal(ArWorkflowState.Creating, data.State);

            var activity = data.Activities.Get("approve1");
            Assert.Equal(ArActivityExecutionResult.NotExecuted, activity.ExecutionResult);
            var modified = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
            activity.TargetObjectDn = "CN=John,DC=corp,DC=com";
            activity.OperationStatus = "Completed";
            activity.ModificationTime = modified;
            activity.ErrorMessage = "none";
            activity.IsActivityWithTarget = true;
            var saved = new SimpleArsAttributeCollection();
            saved.Add(new ArsAttribute("title", ArsAttributeType.String, ArsAttributeOperation.Replace, new object[] { "Manager" }));
            // Saved properties are stored per activity name and later read back keyed by display
            // name.
            data.SetSavedObjectProperties("approve1", saved);

            // Signals must follow the state machine in order: begin, require approval (which
            // enters WaitApproval), supply the decision, pass approval, ready and pass the
            // directory operation, then complete.
            data.SendInSignal(ArWorkflowInSignals.BeginExecution, ArWorkflowOutData.None);
            data.SendInSignal(ArWorkflowInSignals.RequiredApproval, ArWorkflowOutData.AskForApproval);
            Assert.Equal(ArWorkflowState.WaitApproval, data.State);
            // In data is accepted only while waiting for approval; the next test shows it refused
            // when sent too early.
            data.SetInData(ArWorkflowInData.Approve);
            data.SendInSignal(ArWorkflowInSignals.ApprovalPassed, ArWorkflowOutData.None);
            data.SendInSignal(ArWorkflowInSignals.AdOperationReady, ArWorkflowOutData.None);
            data.SendInSignal(ArWorkflowInSignals.AdOperationPassed, ArWorkflowOutData.None);
            // Once the directory operation has passed, a further ApprovalPassed is out of order
            // and throws.
            Assert.Throws<InvalidOperationException>(() => data.SendInSignal(ArWorkflowInSignals.ApprovalPassed, ArWorkflowOutData.None));
            data.SendInSignal(ArWorkflowInSignals.Complete, ArWorkflowOutData.None);
            Assert.Equal(ArWorkflowState.Completed, data.State);

            // The XML round trip and Clone must both carry the activity details, display names and
            // saved properties.
            foreach (var copy in new[] { ArWorkflowData.FromXmlObject(ThroughXml<XmlArWorkflowData>(data.ToXmlObject())), data.Clone() })
            {
                var a = copy.Activities.Get("approve1");
                Assert.Equal("CN=John,DC=corp,DC=com", a.TargetObjectDn);
                Assert.Equal("Completed", a.OperationStatus);
                Assert.Equal(modified, a.ModificationTime);
                Assert.Equal("none", a.ErrorMessage);
                Assert.True(a.IsActivityWithTarget);
                Assert.Equal("Approve changes", copy.GetActivityDisplayName("approve1"));
                // With true as the argument, the outer dictionary key is the activity display
                // name.
                Assert.Equal("Manager", copy.GetAllSavedObjectProperties(true)["Approve changes"]["title"].StringValue);
            }
            // The Completed state also survives conversion to the XML object and back, without
            // text serialization in between.
            Assert.Equal(ArWorkflowState.Completed, ArWorkflowData.FromXmlObject(data.ToXmlObject()).State);
        }

        [Fact]
        public void WorkflowSignalsRejectWhatTheStateDoesNotAllow()
        {
            var data = new ArWorkflowData();
            // Signals are refused before Initialize has run.
            Assert.Throws<InvalidOperationException>(() => data.SendInSignal(ArWorkflowInSignals.BeginExecution, ArWorkflowOutData.None));
            // Initialize also accepts a null activity map.
            data.Initialize(null, "Change", "root");
            // In data is refused while the workflow is not waiting for approval.
            Assert.Throws<InvalidOperationException>(() => data.SetInData(ArWorkflowInData.Approve));
            // After a begin signal sent with NeedUnload as out data, both a request for approval
            // and a repeated begin are refused.
            data.SendInSignal(ArWorkflowInSignals.BeginExecution, ArWorkflowOutData.NeedUnload);
            Assert.Throws<InvalidOperationException>(() => data.SendInSignal(ArWorkflowInSignals.RequiredApproval, ArWorkflowOutData.AskForApproval));
            Assert.Throws<InvalidOperationException>(() => data.SendInSignal(ArWorkflowInSignals.BeginExecution, ArWorkflowOutData.None));
        }

        [Fact]
        public void ActivityStatusMapsToItsXmlName()
        {
            // A completed activity maps to success or error according to its completion cause. An
            // activity still executing maps to none, even with a Success cause.
            Assert.Equal("success", ArActivityExecutionResultHelper.MapActivityExecutionStatus(ArActivityExecutionResult.Completed, ArActivityCompletionCause.Success));
            Assert.Equal("error", ArActivityExecutionResultHelper.MapActivityExecutionStatus(ArActivityExecutionResult.Completed, ArActivityCompletionCause.Error));
            Assert.Equal("none", ArActivityExecutionResultHelper.MapActivityExecutionStatus(ArActivityExecutionResult.Executing, ArActivityCompletionCause.Success));
        }

        [Fact]
        public void DeprovisionRequestRoundTripsThroughXml()
        {
            var info = new DeprovisionRequestInfo { DN = "CN=John,DC=corp,DC=com", Information = "done" };
            var policy = new DeprovisionPolicyInfo { Name = "Default", ApeGuid = Guid.NewGuid() };
            // Action ID 7 is also the key used with AddAction and TryGetAction.
            var action = new DeprovisionAction(7);
            var list = new DeprovisionList(3);
            list.Items.Add(new DeprovisionListItem { Text = "Sales", Link = "CN=Sales,DC=corp,DC=com" });
            action.Lists.Add(list);
            policy.AddAction(7, action);
            // A second policy with the same ApeGuid is rejected with false even though its name
            // differs, so policies are unique by GUID.
            Assert.True(info.AddPolicyInfo(policy));
            Assert.False(info.AddPolicyInfo(new DeprovisionPolicyInfo { Name = "Other", ApeGuid = policy.ApeGuid }));
            info.UserState = new UserState { Attributes = new[] { new XmlArsAttribute { Name = "title", Type = ArsAttributeType.String, Values = new[] { new XmlArsAttributeValue { XmlValue = "Manager" } } } } };

            var back = ThroughXml<DeprovisionRequestInfo>(info);
            Assert.Equal("done", back.Information);
            var p = back.GetPolicyInfo(policy.ApeGuid);
            Assert.Equal("Default", p.Name);
            DeprovisionAction a;
            Assert.True(p.TryGetAction(7, out a));
            Assert.Equal("Sales", a.Lists.Single().Items.Single().Text);
            // The attribute collection built from UserState is looked up case-insensitively.
            Assert.Equal("Manager", back.UserState.AttributeCollection["TITLE"].Values[0].XmlValue);

            // The reports wrapper holds an array of request infos and must keep the nested policy,
            // action and list structure through serialization.
            var reports = (DeprovisionReports)Request.XmlSerializer.Deserialize(Request.XmlSerializer.Serialize(new DeprovisionReports { Reports = new[] { info } }));
            // 3 is the ID given to the DeprovisionList constructor.
            Assert.Equal(3, reports.Reports[0].Policies[0].Actions[0].Lists[0].ID);
        }
    }
}
