/*
 * Compares strings ordinally without regard to case, with hash codes that agree with that
 * equality, so attribute names such as "member" and "MEMBER" key the same entry. IgnoreCase
 * exposes one shared instance. XmlNamespaces holds the namespace that serialized configuration
 * types such as NotificationConfiguration use.
 */
using System;
using System.Collections.Generic;

namespace ActiveRoles.Common.Services
{
    /// <summary>
    /// Compares LDAP attribute names, which ignore case.
    /// </summary>
    public class AttributeNameEqualityComparer : IEqualityComparer<string>
    {
        private static readonly AttributeNameEqualityComparer _ignoreCase = new AttributeNameEqualityComparer();

        public static AttributeNameEqualityComparer IgnoreCase
        {
            get { return _ignoreCase; }
        }

        public bool Equals(string x, string y)
        {
            return StringComparer.OrdinalIgnoreCase.Equals(x, y);
        }

        public int GetHashCode(string s)
        {
            // A null name throws here.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(s);
        }
    }

    public static class XmlNamespaces
    {
        public const string ARS = "urn:schemas-quest-com:ActiveRolesServer";
    }
}
