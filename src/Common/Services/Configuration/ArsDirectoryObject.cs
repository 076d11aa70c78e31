/*
 * Declares string-returning directory lookups, such as display names and SID resolution, along
 * with trace methods at three levels, all for subclasses to implement.
 */
using System;

namespace ActiveRoles.Common.Services.Configuration
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets callers in another application domain use an instance
    /// through a proxy instead of receiving a copy.
    /// </summary>
    public abstract class ArsDirectoryObject : MarshalByRefObject
    {
        public abstract string GetObjectAttributes(string objectDN);
        public abstract string GetApproversOfOperation(string operationID);
        public abstract string GetAttributeDisplayName(string objectClass, string ldapDisplayName);
        public abstract string GetClassDisplayName(string objectClass);
        public abstract string GetDNBySid(string objectSidString);
        public abstract string GetAccountNameBySid(string objectSidString);
        public abstract void TraceInformation(string message);
        public abstract void TraceWarning(string message);
        public abstract void TraceError(string message);
    }
}
