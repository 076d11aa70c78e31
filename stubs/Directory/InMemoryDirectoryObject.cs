// A stand-in for the directory server, which can't be had here. It is an ArsDirectoryObject that
// holds objects in memory (DN, object class, SID and attributes) together with the approvers of
// operations, class and attribute display names and the account names of SIDs, all added by the
// caller, and answers every member from that data. Only tests and examples use it; the library
// does not.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security.Principal;
using ActiveRoles.Common;
using ActiveRoles.Common.Services;
using ActiveRoles.Common.Services.Configuration;
using ActiveRoles.Requests;

namespace ActiveRoles.Stubs
{
    public class InMemoryDirectoryObject : ArsDirectoryObject
    {
        private class DirectoryEntry
        {
            public string DN;
            public string ObjectClass;
            public SecurityIdentifier Sid;
            public ArsAttribute[] Attributes;
        }

        private readonly List<DirectoryEntry> _objects = new List<DirectoryEntry>();
        private readonly Dictionary<string, string[]> _approvers = new Dictionary<string, string[]>();
        private readonly Dictionary<string, string> _classNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> _attributeNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> _accountNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Adds an object; sid is in "S-1-..." form or null.
        /// </summary>
        public InMemoryDirectoryObject AddObject(string dn, string objectClass, string sid, params ArsAttribute[] attributes)
        {
            _objects.Add(new DirectoryEntry
            {
                DN = dn,
                ObjectClass = objectClass,
                Sid = sid == null ? null : new SecurityIdentifier(sid),
                Attributes = attributes
            });
            return this;
        }

        public InMemoryDirectoryObject AddApprovers(string operationID, params string[] approverDNs)
        {
            _approvers[operationID] = approverDNs;
            return this;
        }

        public InMemoryDirectoryObject AddClassDisplayName(string objectClass, string displayName)
        {
            _classNames[objectClass] = displayName;
            return this;
        }

        public InMemoryDirectoryObject AddAttributeDisplayName(string objectClass, string ldapDisplayName, string displayName)
        {
            _attributeNames[objectClass + "/" + ldapDisplayName] = displayName;
            return this;
        }

        /// <summary>
        /// The account name of a SID, such as a foreign principal's, that the directory resolves.
        /// </summary>
        public InMemoryDirectoryObject AddAccountName(string sid, string accountName)
        {
            _accountNames[new SecurityIdentifier(sid).Value] = accountName;
            return this;
        }

        /// <summary>
        /// Like the directory, it also binds an extended DN "&lt;SID=...&gt;" to the object of that SID.
        /// </summary>
        private DirectoryEntry FindByDN(string dn)
        {
            SecurityIdentifier sid = null;
            if (DNUtils.ExtractSidFromSidDN(dn, ref sid))
                return FindBySid(sid.Value);
            return _objects.FirstOrDefault(o => DNUtils.EqualDN(o.DN, dn));
        }

        private DirectoryEntry FindBySid(string sid)
        {
            return _objects.FirstOrDefault(o => o.Sid != null && string.Equals(o.Sid.Value, sid, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The XML of a GetAttributes response with the object's attributes, objectClass and
        /// objectSid; null for an unknown DN.
        /// </summary>
        public override string GetObjectAttributes(string objectDN)
        {
            DirectoryEntry entry = FindByDN(objectDN);
            if (entry == null)
                return null;
            GetAttributesRequest request = GetAttributesRequest.Create();
            foreach (ArsAttribute attribute in entry.Attributes)
                request.Response.Attributes.Add(attribute);
            if (entry.ObjectClass != null)
                request.Response.Attributes.Add(new ArsAttribute("objectClass", ArsAttributeType.String, ArsAttributeOperation.Replace, entry.ObjectClass));
            if (entry.Sid != null)
            {
                byte[] binarySid = new byte[entry.Sid.BinaryLength];
                entry.Sid.GetBinaryForm(binarySid, 0);
                request.Response.Attributes.Add(new ArsAttribute("objectSid", ArsAttributeType.Binary, ArsAttributeOperation.Replace, binarySid));
            }
            return request.Response.ToXml(request);
        }

        /// <summary>
        /// The friendly names of the operation's approvers joined with ", ", as the Approvers token
        /// joins the completers of approved tasks; null for an unknown operation.
        /// </summary>
        public override string GetApproversOfOperation(string operationID)
        {
            string[] approverDNs;
            if (operationID == null || !_approvers.TryGetValue(operationID, out approverDNs))
                return null;
            return string.Join(", ", approverDNs.Select(dn =>
            {
                DirectoryEntry entry = FindByDN(dn);
                ArsAttribute displayName = entry == null ? null : entry.Attributes.FirstOrDefault(
                    a => string.Equals(a.Name, "displayName", StringComparison.OrdinalIgnoreCase));
                return new ObjectInformation { DN = dn, DisplayName = displayName == null ? null : displayName.StringValue }.FriendlyName;
            }));
        }

        public override string GetAttributeDisplayName(string objectClass, string ldapDisplayName)
        {
            string result;
            return _attributeNames.TryGetValue(objectClass + "/" + ldapDisplayName, out result) ? result : null;
        }

        public override string GetClassDisplayName(string objectClass)
        {
            string result;
            return objectClass != null && _classNames.TryGetValue(objectClass, out result) ? result : null;
        }

        public override string GetDNBySid(string objectSidString)
        {
            DirectoryEntry entry = objectSidString == null ? null : FindBySid(objectSidString);
            return entry == null ? null : entry.DN;
        }

        public override string GetAccountNameBySid(string objectSidString)
        {
            string result;
            return objectSidString != null && _accountNames.TryGetValue(objectSidString, out result) ? result : null;
        }

        public override void TraceInformation(string message)
        {
            Trace.TraceInformation(message);
        }

        public override void TraceWarning(string message)
        {
            Trace.TraceWarning(message);
        }

        public override void TraceError(string message)
        {
            Trace.TraceError(message);
        }
    }
}
