/*
 * Converts a time to UTC and appends "(UTC)", using the current culture's format.
 */
using System;

namespace ActiveRoles.Common.Services
{
    public class MailNotificationHelpers
    {
        public static string GetFormattedUtcTime(DateTime dateTime)
        {
            return string.Format("{0} (UTC)", dateTime.ToUniversalTime());
        }
    }
}
