/*
 * Builds configuration objects (workflows, approvals, attestation schedules and reviews, workflow
 * parameters, activities, notifications and claims) and checks that each one survives its
 * ToXml/FromXml round trip with its values and concrete subtypes intact. Some tests also query the
 * object that comes back, for example approval levels or claim-to-attribute matching. Both test
 * classes register the default and workflow request type providers in their constructors before
 * any test body runs. The second class changes process-wide encryption, so it sits in its own
 * collection and puts the setting back to null in a finally block.
 */
using System;
using System.Linq;
using System.Net.Mail;
using System.Security.Principal;
using ActiveRoles;
using ActiveRoles.Common.Services;
using ActiveRoles.Common.Services.AccessRules;
using ActiveRoles.Common.Services.Configuration;
using ActiveRoles.Common.Services.Configuration.Activities;
using ActiveRoles.Requests;
using ActiveRoles.XmlObjects;
using Xunit;

#pragma warning disable 612, 618 // the attestation types are marked Obsolete

namespace Security.Tests
{
    /// <summary>
    /// Each test builds an object graph, round-trips it, and asserts on the returned object rather
    /// than on the XML text.
    /// </summary>
    public class ConfigurationTests
    {
        /// <summary>
        /// This SID is used as initiator, approver and parameter value across the tests.
        /// SecurityIdentifier compares by value, so a copy read back from XML equals it.
        /// </summary>
        private static readonly SecurityIdentifier Admins = new SecurityIdentifier("S-1-5-32-544");

        public ConfigurationTests()
        {
            // xUnit creates a new instance for every test, so both providers are registered again
            // before each test runs.
            Request.RegisterRequestTypeProvider(DefaultRequestTypeProvider.Instance);
            Request.RegisterRequestTypeProvider(WorkflowRequestTypeProvider.Instance);
        }

        /// <summary>
        /// All test times are UTC, so comparisons do not depend on the machine's time zone. The
        /// hour defaults to zero.
        /// </summary>
        private static DateTime Utc(int y, int m, int d, int h = 0)
        {
            return new DateTime(y, m, d, h, 0, 0, DateTimeKind.Utc);
        }

        [Fact]
        public void ScheduledWorkflowWithConditionsRoundTripsThroughXml()
        {
            // The workflow carries one condition of each kind (an operation filter, an initiator
            // and scope pair, and an advanced condition), so the round trip covers several
            // polymorphic elements at once.
            var workflow = new ArsWorkflow { Guid = Guid.NewGuid(), Name = "Onboarding" };
            var modify = new ModifyObjectOperationFilter("user");
            modify.AttributeNames.Add("department");
            workflow.Conditions.Operation = modify;
            var container = Guid.NewGuid();
            workflow.Conditions.InitiatorsAndScopes.Add(Admins, container);
            var and = new AndAdvancedCondition();
            and.Subconditions.Add(new PropertyCondition { AttributeName = "title", Operator = PropertyConditionOperator.Equals, Value = "Manager" });
            workflow.Conditions.AdvancedConditions = new AdvancedConditionOperationFilter { Condition = and };
            var settings = new ArsScheduledWorkflowSettings { ConcurrencyMode = ArsScheduledWorkflowSettings.ConcurrencyModes.DoNotStartANewInstance };
            settings.Schedule.ScheduleType = ArsScheduleType.Daily;

            // The workflow and its settings are wrapped together, written out, and read back
            // through ArsScheduledWorkflow.FromXml.
            var back = ArsScheduledWorkflow.FromXml(new ArsScheduledWorkflow(workflow, settings).ToXml());

            Assert.Equal(workflow.Guid, back.Guid);
            var operation = Assert.IsType<ModifyObjectOperationFilter>(back.Workflow.Conditions.Operation);
            Assert.Equal("user", operation.ObjectClass);
            Assert.Equal(new[] { "department" }, operation.AttributeNames.ToArray());
            var pair = back.Workflow.Conditions.InitiatorsAndScopes.Single();
            // Adding a SID and a GUID is expected to come back as a SID initiator filter paired
            // with an include-container scope filter for that GUID.
            Assert.Equal(Admins, ((SecurityIdentifierInitiatorFilter)pair.Initiator).SecurityIdentifier);
            Assert.Equal(container, Assert.IsType<IncludeContainerScopeFilter>(pair.Scope).Container);
            Assert.Equal("Manager", ((PropertyCondition)back.Workflow.Conditions.AdvancedConditions.Condition.SubconditionsArray[0]).Value);
            // GuidString is compared as text, so whatever the settings held before writing must
            // come back unchanged.
            Assert.Equal(settings.GuidString, back.Settings.GuidString);
            Assert.Equal(ArsScheduledWorkflowSettings.ConcurrencyModes.DoNotStartANewInstance, back.Settings.ConcurrencyMode);
            Assert.Equal(ArsScheduleType.Daily, back.Settings.Schedule.ScheduleType);
        }

        [Fact]
        public void EveryOperationFilterKeepsItsTypeThroughWorkflowXml()
        {
            // Uses one instance of each filter subclass. Those that take an object class are given
            // one, so IsValid is expected to hold after the round trip.
            OperationFilter[] filters =
            {
                new AnyOperationFilter(), new CreateObjectOperationFilter("user"), new DeleteObjectOperationFilter("group"),
                new MoveObjectOperationFilter("contact"), new GroupMembershipChangeOperationFilter(),
                new UserGroupMembershipChangeOperationFilter(), new UserDeprovisioningOperationFilter(),
                new UnDeleteObjectOperationFilter("user"), new UserUnDeprovisionOperationFilter()
            };
            foreach (var filter in filters)
            {
                var workflow = new ArsWorkflow();
                workflow.Conditions.Operation = filter;
                // Only the operation is set, so this checks that the filter's concrete type is
                // restored from the XML alone.
                var back = ArsWorkflow.FromXml(workflow.ToXml()).Conditions.Operation;
                Assert.IsType(filter.GetType(), back);
                Assert.Equal(filter.OperationType, back.OperationType);
                Assert.True(back.IsValid());
            }
            // Shows that validity depends on the object class: a create filter with none is
            // invalid, and so is a deprovisioning filter aimed at group.
            Assert.False(new CreateObjectOperationFilter().IsValid());
            Assert.False(new UserDeprovisioningOperationFilter { ObjectClass = "group" }.IsValid());
        }

        [Fact]
        public void ApprovalDefinitionRoundTripsAndAnswersLevelQueries()
        {
            // CreateDefault supplies the action buttons checked after the round trip. The test
            // expects four of them, the first being Approve with the Complete action and a display
            // name.
            var approval = new ApprovalDefinition { Name = "Manager approval", RFIDefinition = RFIReviewDefinition.CreateDefault() };
            // Levels 0 and 1 are both set, so the level queries below see level 1 as the last one
            // configured.
            var first = new EscalationLevelDefinition(0) { AllowEscalationOnDemand = true };
            first.Approvers.Add(new SecurityIdentifierParticipantSelectionRule(Admins));
            var second = new EscalationLevelDefinition(1) { ScheduledExpirationAction = "Escalate" };
            second.Approvers.Add(new LinkParticipantSelectionRule("Initiator", "manager"));
            approval.SetEscalationLevel(first);
            approval.SetEscalationLevel(second);
            approval.Notifications.Add(new NotificationConfiguration
            {
                Event = NotificationTemplateIDs.TaskCreated,
                MessageTemplate = new NotificationMessageTemplate { AspxCode = "<%@ Page %>" }
            });

            var back = ApprovalDefinition.FromXml(approval.ToXml());

            Assert.Equal(approval.Guid, back.Guid);
            var approve = back.RFIDefinition.ActionButtons[0];
            Assert.Equal(WellknownButtonActions.Approve, approve.InternalName);
            Assert.Equal(ApprovalButtonActions.Complete, approve.Action);
            Assert.False(string.IsNullOrEmpty(approve.DisplayName));
            Assert.Equal(4, back.RFIDefinition.ActionButtons.Count);
            var rule = Assert.IsType<SecurityIdentifierParticipantSelectionRule>(back.GetEscalationLevel(0).Approvers[0]);
            Assert.Equal(Admins, rule.SecurityIdentifier);
            Assert.Equal("<%@ Page %>", back.Notifications[0].MessageTemplate.AspxCode);

            // With levels 0 and 1 present, another level may be added after level 0 but not after
            // level 1.
            Assert.True(back.IsApprovalLevelConfigured(1));
            Assert.Equal(1, back.GetLastConfiguredApprovalLevel().Level);
            Assert.True(back.CanConfigureNextApprovalLevel(0));
            Assert.False(back.CanConfigureNextApprovalLevel(1));
        }

        /// <summary>
        /// Each caller gets a fresh schedule, so the test that edits its copy does not disturb the
        /// others.
        /// </summary>
        private static AttestationSchedule OctoberNovemberLastDay()
        {
            return new AttestationSchedule
            {
                ScheduleType = AttestationScheduleType.Monthly,
                StartDate = Utc(2024, 1, 1, 8),
                Duration = TimeSpan.FromDays(7),
                ScheduleDays = new ArsMonthlyScheduleDays { Type = ArsMonthDayType.Number, DayNumber = 31 },
                ScheduleMonths = new ScheduleMonth { MonthNumbers = ArsMonthEnum.October | ArsMonthEnum.November }
            };
        }

        [Fact]
        public void AttestationScheduleGivesPreviousRunAcrossYearEnd()
        {
            // November has no 31st, so the search steps back from November to October; the year
            // wrap made on the first step must be kept.
            Assert.Equal(Utc(2024, 10, 31, 8), OctoberNovemberLastDay().GetPreviousRunTime(Utc(2025, 1, 10)));

            // Reuses the schedule shape with day 1 of every month, starting at midnight. Called on
            // any day of month M, NextRunTime is expected to be day 1 of month M+1 at midnight
            // UTC.
            var monthly = OctoberNovemberLastDay();
            monthly.StartDate = Utc(2024, 1, 1);
            monthly.ScheduleDays.DayNumber = 1;
            monthly.ScheduleMonths.MonthNumbers = ArsMonthEnum.All;
            var now = DateTime.UtcNow;
            Assert.Equal(new DateTime(now.Year, now.Month, 1, 0, 0, 0, DateTimeKind.Utc).AddMonths(1), monthly.NextRunTime);

            // A one-time schedule has no next run. Its previous run is its start date, even when
            // no reference time is given.
            var once = new AttestationSchedule { ScheduleType = AttestationScheduleType.OneTime, StartDate = Utc(2020, 1, 1) };
            Assert.Null(once.NextRunTime);
            Assert.Equal(Utc(2020, 1, 1), once.GetPreviousRunTime(null));
        }

        [Fact]
        public void AttestationReviewTakesItsWindowFromTheScheduleAndRoundTrips()
        {
            // The review below derives its window from this schedule and duration.
            var attestation = new Attestation { Guid = Guid.NewGuid(), Name = "Quarterly", Schedule = OctoberNovemberLastDay() };
            attestation.Notifications.Add(new NotificationConfiguration { Event = "ReviewStarted" });
            attestation = Attestation.FromXml(attestation.ToXml());
            // No target was set, yet after the round trip the default target reviews exactly one
            // attribute, member.
            Assert.Equal("member", attestation.Target.AttributesToReview.Single().Name);
            Assert.Equal(TimeSpan.FromDays(7), attestation.Schedule.Duration);

            var review = new AttestationReview { Guid = Guid.NewGuid() };
            // With a zero offset and a reference time of 10 January 2025, the asserts expect the
            // review to start at the schedule's previous run (31 October at 08:00) and end seven
            // days later (7 November at 08:00).
            review.SetPropertiesFromAttestation(attestation, TimeSpan.Zero, Utc(2025, 1, 10));
            review = AttestationReview.FromXml(review.ToXml());

            Assert.Equal(attestation.Guid, review.ConfigurationGuid);
            // The value is converted to UTC so the comparison holds whatever DateTimeKind the
            // deserialized date has.
            Assert.Equal(Utc(2024, 10, 31, 8), review.StartDate.ToUniversalTime());
            Assert.Equal(Utc(2024, 11, 7, 8), review.EndDate.ToUniversalTime());
            Assert.Equal("ReviewStarted", review.Notifications.Single().Event);
        }

        private static WorkflowParameterValue Value(object value)
        {
            return new WorkflowParameterValue { Value = value };
        }

        [Fact]
        public void WorkflowParametersRoundTripTypedBySyntax()
        {
            // The Syntax string controls how each value is written and parsed, so the DateTime and
            // SID values come back as those types and not as text.
            var start = new WorkflowParameterDefinition { Name = "Start", Syntax = "DateTime", DefaultValue = new WorkflowParameterValueDefinition() };
            start.DefaultValue.Values.Add(Value(Utc(2024, 5, 1, 9)));
            // A null entry is added here, and after the round trip Single finds one value, so null
            // entries are dropped.
            start.DefaultValue.Values.Add(null);
            var owner = new WorkflowParameterDefinition { Name = "Owner", Syntax = "SID", PossibleValues = new WorkflowParameterValueDefinition() };
            owner.PossibleValues.Value = Value(Admins);
            var definitions = new WorkflowParameterDefinitionCollection { start, owner };

            var back = WorkflowParameterDefinitionCollection.FromXml(definitions.ToXml());

            Assert.Equal(Utc(2024, 5, 1, 9), back["Start"].DefaultValue.Values.Single().Value);
            // PossibleValues is read through its single Value property, not the Values list that
            // DefaultValue uses.
            Assert.Equal(Admins, back["Owner"].PossibleValues.Value.Value);

            // Run-time values follow the same syntax rules: ObjectGUID brings back a Guid, and the
            // null entry is dropped here too.
            var container = new WorkflowRunParameterValue { Name = "Container", Syntax = "ObjectGUID" };
            var guid = Guid.NewGuid();
            container.Values.Add(Value(guid));
            container.Values.Add(null);
            var values = WorkflowRunParameterValueCollection.FromXml(new WorkflowRunParameterValueCollection { container }.ToXml());
            Assert.Equal(guid, values["Container"].Values.Single().Value);
        }

        [Fact]
        public void ActivityDefinitionsRoundTripThroughXml()
        {
            // The object name and each attribute value are arrays of tokens. String tokens carry
            // their literal text in Value.
            var create = new CRUDCreateActivityDefinition { Description = "New user", ObjectClass = "user" };
            create.ObjectName = new[] { new ArsToken { Type = ArsTokenType.String, Value = "jdoe" } };
            create.Attributes.Add(new CRUDAttributeDefinition { Name = "title" });
            create.Attributes[0].Values.Add(new CRUDAttributeValueDefinition { Value = new[] { new ArsToken { Type = ArsTokenType.String, Value = "Clerk" } } });
            var createBack = CRUDCreateActivityDefinition.FromXml(create.ToXml());
            Assert.Equal("user", createBack.ObjectClass);
            Assert.Equal("jdoe", createBack.ObjectName[0].Value);
            Assert.Equal("Clerk", createBack.Attributes.Single().Values.Single().Value[0].Value);

            var remove = new CRUDRemoveFromGroupActivityDefinition { IsRemoveFromAllGroups = true };
            // A RequestTarget token has an empty Value, so only its kind can be checked after the
            // round trip, through GetTokenType.
            remove.ActivityTarget.Rule = new[] { new ArsToken { Type = ArsTokenType.RequestTarget, Value = "" } };
            var removeBack = CRUDRemoveFromGroupActivityDefinition.FromXml(remove.ToXml());
            Assert.True(removeBack.IsRemoveFromAllGroups);
            Assert.Equal(ArsTokenType.RequestTarget, removeBack.ActivityTarget.Rule[0].GetTokenType());

            var move = new CRUDMoveActivityDefinition();
            move.TargetContainer.Rule = new[] { new ArsToken { Type = ArsTokenType.String, Value = "OU=Old" } };
            Assert.Equal("OU=Old", CRUDMoveActivityDefinition.FromXml(move.ToXml()).TargetContainer.Rule[0].Value);

            var search = new SearchActivityDefinition { Description = "Stale accounts" };
            // The limit, the scope type and the description each sit in a different part of the
            // definition, so all three are checked.
            search.AdditionalParameters.FoundObjectsLimit = 50;
            search.ScopeAndFilter.Type = SearchActivityType.ManagedResources;
            var searchBack = SearchActivityDefinition.FromXml(search.ToXml());
            Assert.Equal("Stale accounts", searchBack.Description);
            Assert.Equal(50, searchBack.AdditionalParameters.FoundObjectsLimit);
            Assert.Equal(SearchActivityType.ManagedResources, searchBack.ScopeAndFilter.Type);
        }

        [Fact]
        public void NotificationTemplatesAndConfigurationRoundTrip()
        {
            var templates = new NotificationTemplateCollection();
            // Templates are keyed by notification ID, and markup in a template must come back as
            // the same text.
            templates.Add(NotificationTemplateIDs.TaskCreated, "<html>created</html>");
            templates.Add(NotificationTemplateIDs.TaskApproved, "approved");
            var loaded = NotificationTemplates.LoadFromXml(NotificationTemplates.SaveToXml(templates));
            Assert.Equal("<html>created</html>", loaded.Get(NotificationTemplateIDs.TaskCreated));
            Assert.Equal("approved", loaded.Get(NotificationTemplateIDs.TaskApproved));

            var notification = new NotificationConfiguration
            {
                Event = NotificationTemplateIDs.TaskCreated,
                Modes = NotificationModes.Scheduled,
                Schedule = new NotificationSchedule { ScheduleKind = NotificationScheduleKind.Hourly, Interval = TimeSpan.FromHours(2), MaximumMessageCount = 5 }
            };
            // DaysOfWeek is filled from a space-separated list of day names, and its ToString is
            // expected to give the same text back.
            notification.Schedule.DaysOfWeek.Parse("Monday Friday");
            // Three different recipient subclasses are added, so the round trip must keep each
            // one's concrete type and its own fields in order.
            notification.Recipients.Add(new SmtpAddressNotificationRecipient { Address = new MailAddress("it@corp.com", "IT"), MailAddressType = MailAddressTypes.Cc });
            notification.Recipients.Add(new ParticipantNotificationRecipient { ParticipantType = "Approvers" });
            notification.Recipients.Add(new GeneratedNotificationRecipient { Rule = new[] { new ArsToken { Type = ArsTokenType.String, Value = "x" } } });
            var activity = new ActivityNotificationConfiguration();
            activity.Notifications.Add(notification);

            // The copy constructor creates new recipient objects, which NotSame checks on the
            // first one. The copy, not the original, is serialized, so the round trip also tests
            // the copy's contents.
            var copy = new ActivityNotificationConfiguration(activity);
            Assert.NotSame(notification.Recipients[0], copy.Notifications[0].Recipients[0]);
            // Deserialize is called without a type, so the root element alone must select
            // ActivityNotificationConfiguration.
            var back = ((ActivityNotificationConfiguration)Request.XmlSerializer.Deserialize(Request.XmlSerializer.Serialize(copy))).Notifications.Single();

            Assert.Equal(NotificationTemplateIDs.TaskCreated, back.Event);
            Assert.Equal(NotificationModes.Scheduled, back.Modes);
            Assert.Equal(TimeSpan.FromHours(2), back.Schedule.Interval);
            Assert.Equal("Monday Friday", back.Schedule.DaysOfWeek.ToString());
            Assert.Equal(5, back.Schedule.MaximumMessageCount);
            var smtp = Assert.IsType<SmtpAddressNotificationRecipient>(back.Recipients[0]);
            Assert.Equal("it@corp.com", smtp.Address.Address);
            Assert.Equal(MailAddressTypes.Cc, smtp.MailAddressType);
            Assert.Equal("Approvers", Assert.IsType<ParticipantNotificationRecipient>(back.Recipients[1]).ParticipantType);
            Assert.Equal("x", Assert.IsType<GeneratedNotificationRecipient>(back.Recipients[2]).Rule[0].Value);
        }

        private static ClaimType Claim(string cn, ClaimValueType type)
        {
            return new ClaimType { Cn = cn, ClaimValueType = type };
        }

        [Fact]
        public void ClaimsParsePossibleValuesAndMatchAttributesOfTheSameValueType()
        {
            var department = Claim("department", ClaimValueType.String);
            // Setting PossibleValuesXml makes PossibleValues parse it. Here its Item is a string
            // list whose item pairs a stored Value with a display name.
            department.PossibleValuesXml =
                "<PossibleClaimValues xmlns='http://schemas.microsoft.com/2010/08/ActiveDirectory/PossibleValues'>" +
                "<StringList><Item><ValueDisplayName>Sales team</ValueDisplayName><Value>Sales</Value></Item></StringList>" +
                "</PossibleClaimValues>";
            var item = ((IClaimValueListType)department.PossibleValues.Item).Items.Cast<StringItemType>().Single();
            Assert.Equal("Sales", item.Value);
            Assert.Equal("Sales team", item.ValueDisplayName);

            var context = new XmlAccessRuleDefinitionContext { ForestDn = "DC=corp,DC=com" };
            context.Claims.Add(department);
            context.Claims.Add(Claim("costCenter", ClaimValueType.Int64));
            context.Attributes.Add(new AttributeSchemaEntry { Name = "title", Syntax = "2.5.5.12" });
            context.Attributes.Add(new AttributeSchemaEntry { Name = "employeeType", Syntax = "2.5.5.12" });
            context.Attributes.Add(new AttributeSchemaEntry { Name = "uidNumber", Syntax = "2.5.5.9" });
            var helper = new AccessRuleContextHelper(XmlAccessRuleDefinitionContext.FromXml(context.ToXml()));

            Assert.Equal(new[] { "department" }, helper.GetClaimsForAttribute("title").Select(c => c.Cn));
            Assert.Equal(new[] { "costCenter" }, helper.GetClaimsForAttribute("uidNumber").Select(c => c.Cn));
            Assert.Equal(new[] { "title", "employeeType" }, helper.GetAttributesForClaim(ClaimValueType.String));
            Assert.Equal(new[] { "uidNumber" }, helper.GetAttributesForClaim(ClaimValueType.Int64));
            Assert.Equal(new[] { "title", "employeeType" }, helper.GetAttributesForAttributes("TITLE"));
        }
    }

    /// <summary>
    /// Test classes in this collection are kept out of xUnit's parallel runs, because the
    /// encryption setting they change is process-wide.
    /// </summary>
    [CollectionDefinition("Encryption", DisableParallelization = true)]
    public class EncryptionCollection
    {
    }

    /// <summary>
    /// Sets the static RequestSerializationHelpers.Encryption, so it runs alone.
    /// </summary>
    [Collection("Encryption")]
    public class SecureParameterTests
    {
        /// <summary>
        /// Reverses the text so the stored value is easy to predict: s3cret becomes terc3s.
        /// </summary>
        private class ReversingEncryption : IXmlObjectEncryption
        {
            public string EncryptString(string value)
            {
                return new string(value.Reverse().ToArray());
            }
        }

        public SecureParameterTests()
        {
            Request.RegisterRequestTypeProvider(DefaultRequestTypeProvider.Instance);
            Request.RegisterRequestTypeProvider(WorkflowRequestTypeProvider.Instance);
        }

        [Fact]
        public void SecureStringValueIsWrittenEncrypted()
        {
            var password = new WorkflowRunParameterValue { Name = "Password", Syntax = "SecureString" };
            password.Values.Add(new WorkflowParameterValue { Value = "s3cret" });
            // Encryption is set only around ToXml and reset in finally, so a failing write cannot
            // leave it set for other tests. FromXml below then runs with no encryption.
            RequestSerializationHelpers.Encryption = new ReversingEncryption();
            string xml;
            try
            {
                xml = new WorkflowRunParameterValueCollection { password }.ToXml();
            }
            finally
            {
                RequestSerializationHelpers.Encryption = null;
            }

            Assert.DoesNotContain("s3cret", xml);
            // Read back without encryption, the value stays encrypted: IsEncrypted is set,
            // EncryptedValue holds the reversed text, and Value is the placeholder rather than the
            // secret.
            var back = WorkflowRunParameterValueCollection.FromXml(xml)["Password"].Values.Single();
            Assert.True(back.IsEncrypted);
            Assert.Equal("terc3s", back.EncryptedValue);
            Assert.Equal(WorkflowParametersSerializationHelper.EncryptedPlaceHolder, back.Value);
        }
    }
}
