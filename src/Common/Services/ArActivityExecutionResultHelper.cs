/*
 * Turns an activity's execution result and completion cause into the status's XML attribute
 * string. Completed with Success maps to Success, and Completed with Error maps to Error.
 */
using System;
using System.Text;

namespace ActiveRoles.Common.Services
{
    public class ArActivityExecutionResultHelper
    {
        public static string MapActivityExecutionStatus(ArActivityExecutionResult activityResult, ArActivityCompletionCause cause)
        {
            // Any other pair of result and cause keeps the enum's default value.
            var activityStatus = default(ArActivityStatus);
            if ((activityResult == ArActivityExecutionResult.Completed) &&
                (cause == ArActivityCompletionCause.Success))
                activityStatus = ArActivityStatus.Success;
            if ((activityResult == ArActivityExecutionResult.Completed) &&
                (cause == ArActivityCompletionCause.Error))
                activityStatus = ArActivityStatus.Error;
            return EnumToXmlStringConverter<ArActivityStatus>.Convert(activityStatus);
        }
    }
}
