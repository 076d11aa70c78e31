/*
 * Unit tests for the shared foundation types: when a schedule runs next, advanced-condition trees
 * and their XML form, access-rule validation, names derived from a distinguished name, mail HTML
 * helpers and the buffering trace listener. Each test builds its objects directly, calls public
 * methods and asserts on the results. The only state shared with other tests is the process-wide
 * Trace.Listeners collection, which the last test adds to and then removes from. The Schedule and
 * Utc helpers keep schedules enabled and times on whole UTC hours, so the expected next-run values
 * can be written as exact DateTime literals.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using ActiveRoles;
using ActiveRoles.Common.Services;
using ActiveRoles.Common.Services.AccessRules;
using ActiveRoles.Common.Services.Configuration;
using ActiveRoles.Common.Services.MailNotification;
using Xunit;

namespace Security.Tests
{
    public class FoundationTests
    {
        /// <summary>
        /// Builds an enabled schedule of the given type. Each test then sets the per-type settings
        /// (Daily, Hourly, Weekly, Monthly) on the object returned, which it can reach without
        /// creating them first.
        /// </summary>
        private static ArsSchedule Schedule(string type, DateTime start)
        {
            return new ArsSchedule { IsDisabled = false, ScheduleType = type, StartDateTime = start };
        }

        /// <summary>
        /// Sets minutes and seconds to zero and marks the value UTC, so computed and expected times
        /// line up on whole hours.
        /// </summary>
        private static DateTime Utc(int y, int m, int d, int h = 0)
        {
            return new DateTime(y, m, d, h, 0, 0, DateTimeKind.Utc);
        }

        [Fact]
        public void ScheduleGivesNextRunTime()
        {
            // A default-constructed schedule is expected to have no next run, so GetNextRunTime
            // returns null rather than some date.
            Assert.Null(new ArsSchedule().GetNextRunTime(Utc(2024, 1, 4)));

            // Every two days from 9:00 on day 1 gives runs on days 1, 3 and 5. Asking at noon on
            // day 4, after the day-3 run, must give day 5 at 9:00.
            var daily = Schedule(ArsScheduleType.Daily, Utc(2024, 1, 1, 9));
            daily.Daily.EveryDays = 2;
            Assert.Equal(Utc(2024, 1, 5, 9), daily.GetNextRunTime(Utc(2024, 1, 4, 12)));

            // Every three hours from 9:00 gives 9:00, 12:00 and 15:00. Asking at 13:00 gives
            // 15:00, which shows the steps count from the start time and not from the query time.
            var hourly = Schedule(ArsScheduleType.Hourly, Utc(2024, 1, 1, 9));
            hourly.Hourly.EveryHours = 3;
            Assert.Equal(Utc(2024, 1, 1, 15), hourly.GetNextRunTime(Utc(2024, 1, 1, 13)));
        }

        [Fact]
        public void WeeklyScheduleSkipsInactiveWeeks()
        {
            // The start day is a Monday. With EveryWeeks 2, only the start week and the week two
            // weeks later are active.
            var weekly = Schedule(ArsScheduleType.Weekly, Utc(2024, 1, 1));
            weekly.Weekly.EveryWeeks = 2;
            weekly.Weekly.WeekDays = ArsWeekDayEnum.Monday | ArsWeekDayEnum.Friday;
            // On the Wednesday of the active first week, the next chosen day is that week's
            // Friday.
            Assert.Equal(Utc(2024, 1, 5), weekly.GetNextRunTime(Utc(2024, 1, 3)));
            // After that Friday, the following week is inactive and is skipped entirely, so the
            // next run is the Monday two weeks after the start.
            Assert.Equal(Utc(2024, 1, 15), weekly.GetNextRunTime(Utc(2024, 1, 6, 12)));

            weekly.Weekly.WeekDays = ArsWeekDayEnum.Monday;
            // With only Monday chosen, a query in the middle of the skipped week resolves to the
            // Monday that opens the next active week.
            Assert.Equal(Utc(2024, 1, 15), weekly.GetNextRunTime(Utc(2024, 1, 10)));
        }

        [Fact]
        public void MonthlyScheduleCarriesTheYearAcrossSkippedMonths()
        {
            var monthly = Schedule(ArsScheduleType.Monthly, Utc(2024, 1, 1, 9));
            // Only February and March are selected. Day 30 never exists in February, so every run
            // should fall in March.
            monthly.Monthly.MonthNumbers = ArsMonthEnum.February | ArsMonthEnum.March;
            monthly.Monthly.Days.Type = ArsMonthDayType.Number;
            monthly.Monthly.Days.DayNumber = 30;
            // From the middle of December no selected month remains in the year, so the search
            // must carry into the next year. There it skips February, which has no day 30, and
            // lands in March.
            Assert.Equal(Utc(2025, 3, 30, 9), monthly.GetNextRunTime(Utc(2024, 12, 15)));
            // From the middle of January, February is skipped because it has at most 29 days, so
            // the first run is day 30 of March in the same year.
            Assert.Equal(Utc(2024, 3, 30, 9), monthly.GetNextRunTime(Utc(2024, 1, 15)));
        }

        /// <summary>
        /// Builds one token. Token conditions take arrays of these as their left and right
        /// operands.
        /// </summary>
        private static ArsToken Token(ArsTokenType type, string value)
        {
            return new ArsToken { Type = type, Value = value };
        }

        [Fact]
        public void ConditionTreeRoundTripsThroughXml()
        {
            // Builds a two-level tree: an AND holding a property condition and a negated OR, and
            // the OR holding a script condition and a token condition. The round trip must restore
            // the nesting, the order and each concrete subclass.
            var and = new AndAdvancedCondition();
            and.Subconditions.Add(new PropertyCondition { AttributeName = "department", Operator = PropertyConditionOperator.Like, Value = "Sales*" });
            var or = new NotOrAdvancedCondition();
            or.Subconditions.Add(new ScriptCondition { Module = Guid.NewGuid(), Function = "Check", Value = "1" });
            or.Subconditions.Add(new TokenCondition
            {
                LeftOperand = new[] { Token(ArsTokenType.RequestTarget, "title") },
                Operator = PropertyConditionOperator.AtMost,
                RightOperand = new[] { Token(ArsTokenType.String, "Manager") }
            });
            and.Subconditions.Add(or);

            // AdvancedCondition.FromXml must rebuild the concrete subclass from the XML, which is
            // why the result can be cast back to AndAdvancedCondition.
            var back = (AndAdvancedCondition)AdvancedCondition.FromXml(and.ToXml());
            Assert.Equal("Sales*", ((PropertyCondition)back.SubconditionsArray[0]).Value);
            // Index 1 of the root is the nested OR, and index 1 inside it is the token condition,
            // following the order of the Add calls.
            var token = (TokenCondition)back.SubconditionsArray[1].SubconditionsArray[1];
            Assert.Equal(ArsTokenType.RequestTarget, token.LeftOperand[0].GetTokenType());
            Assert.Equal("Manager", token.RightOperand[0].Value);

            // ArsConditionSerializer wraps a single condition. Its own round trip must keep the
            // concrete NotAnd type even when the condition has no subconditions.
            var wrapped = ArsConditionSerializer.FromXml(new ArsConditionSerializer { Condition = new NotAndAdvancedCondition() }.ToXml());
            Assert.IsType<NotAndAdvancedCondition>(wrapped.Condition);
        }

        [Fact]
        public void AccessRulesAllowOnlyAndOrOfAllowedTokens()
        {
            // A token condition comparing the initiator's department with a referenced user's
            // department, placed inside an OR, is the shape that access rules accept.
            var token = new TokenCondition
            {
                LeftOperand = new[] { Token(ArsTokenType.RequestInitiator, "department") },
                Operator = PropertyConditionOperator.Equals,
                RightOperand = new[] { Token(ArsTokenType.ReferencedUser, "department") }
            };
            var or = new OrAdvancedCondition();
            or.Subconditions.Add(token);
            Assert.True(AccessRuleHelper.IsValid(or));

            // Emptying the right operand makes the same tree invalid, so IsValid checks the
            // operands as well as the tree shape.
            token.RightOperand = new ArsToken[0];
            Assert.False(AccessRuleHelper.IsValid(or));
            // A negated group is refused even when empty. A null condition is refused with false
            // rather than an exception.
            Assert.False(AccessRuleHelper.IsValid(new NotAndAdvancedCondition()));
            Assert.False(AccessRuleHelper.IsValid(null));
        }

        [Fact]
        public void ObjectInformationNamesComeFromTheDN()
        {
            // The comma escaped with a backslash belongs to the CN value and does not start a new
            // DN component.
            var user = new ObjectInformation { DN = @"CN=Doe\, John,OU=Sales,DC=corp,DC=com" };
            // A DN that differs only in letter case collapses into one set entry, so equality and
            // hashing ignore case.
            Assert.Single(new HashSet<ObjectInformation> { user, new ObjectInformation { DN = @"cn=doe\, john,OU=Sales,DC=corp,DC=com" } });
            // FriendlyName is the unescaped CN, followed in parentheses by the DNS domain built
            // from the DC parts and then the OU path.
            Assert.Equal("Doe, John (corp.com/Sales)", user.FriendlyName);
            Assert.Equal("corp.com", user.DnsDomainName);
            Assert.Equal("Doe, John", user.GetCommonDisplayName());

            // For a foreign security principal the name is taken from ObjectSidString rather than
            // the DN, so FriendlyName stays empty until the SID is set.
            var fsp = new ObjectInformation { DN = "CN=S-1-5-21-1-2-3-500,CN=ForeignSecurityPrincipals,DC=corp,DC=com" };
            Assert.Equal(string.Empty, fsp.FriendlyName);
            fsp.ObjectSidString = "S-1-5-21-1-2-3-500";
            Assert.Equal("S-1-5-21-1-2-3-500", fsp.FriendlyName);
            // A DN in SID binding form displays as its SID string.
            Assert.Equal("S-1-5-32-544", new ObjectInformation { DN = "<SID=S-1-5-32-544>", ObjectSidString = "S-1-5-32-544" }.GetCommonDisplayName());
        }

        [Fact]
        public void MailHtmlGivesSubjectTextAndCombinedBody()
        {
            // The subject is the title text, with the line break inside it turned into a single
            // space.
            Assert.Equal("Approval needed", HtmlUtils.GetSubjectFromTitle("<html><head><title>Approval\nneeded</title></head></html>"));
            // Script element content is dropped when converting to plain text.
            Assert.Equal("x", HtmlUtils.HtmlToPlainText("<html><body><script>alert(1)</script>x</body></html>"));
            // A paragraph start becomes two CRLF pairs, and character entities are decoded.
            Assert.Equal("a\r\n\r\n1 < 2", HtmlUtils.HtmlToPlainText("<body>a<p>1 &lt; 2</p></body>"));
            // Named and numeric character references are both decoded.
            Assert.Equal("Tom & Jerry's", HtmlUtils.HtmlToPlainText("<body>Tom &amp; Jerry&#39;s</body>"));

            var destination = new XmlDocument();
            destination.LoadXml("<html xmlns='http://www.w3.org/1999/xhtml'><body><p>one</p></body></html>");
            var source = new XmlDocument();
            source.LoadXml("<html xmlns='http://www.w3.org/1999/xhtml'><body><p>two</p></body></html>");
            // CombineXhtmlBody appends the children of the source body after the destination
            // body's existing children.
            HtmlUtils.CombineXhtmlBody(source, destination);
            // FirstChild is the body because the destination html has no head. Any XHTML namespace
            // declaration written on the moved element is removed before comparing.
            Assert.Equal("<p>one</p><p>two</p>", destination.DocumentElement.FirstChild.InnerXml.Replace(" xmlns=\"http://www.w3.org/1999/xhtml\"", ""));
        }

        [Fact]
        public void TraceListenerCollectsFormattedLines()
        {
            // The listener is removed in finally so that a failing call cannot leave it registered
            // in the process-wide listener collection.
            var listener = new ArsBufferTraceListener();
            Trace.Listeners.Add(listener);
            try
            {
                Trace.TraceWarning("disk {0} low", "C");
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
            // The buffer must hold the warning with its format argument already substituted.
            Assert.Contains("disk C low", listener.GetBuffer());
        }
    }
}
