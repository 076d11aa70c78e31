/*
 * Parses LDAP distinguished names without a directory. SplitRdns cuts a DN into RDNs at unescaped
 * commas, and SplitRdn cuts one RDN at its first '=' and unescapes the value. The public helpers
 * build on these two: parent and child names, domain part, canonical path, case-insensitive
 * comparison, and SID extraction from extended and foreign-principal DNs. No state is shared
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Text;

namespace ActiveRoles.Common
{
    /// <summary>
    /// Helpers for LDAP distinguished names. A comma escaped with a backslash belongs to the value.
    /// </summary>
    public static class DNUtils
    {
        /// <summary>
        /// Its length of five characters marks where the SID text begins in an extended DN.
        /// </summary>
        private const string SidDNPrefix = "<SID=";
        private const string FspContainer = "CN=ForeignSecurityPrincipals";

        /// <summary>
        /// Splits a DN into its RDNs ("CN=A", "OU=X", ...), trimmed, keeping escapes as they are.
        /// </summary>
        private static List<string> SplitRdns(string dn)
        {
            List<string> result = new List<string>();
            if (string.IsNullOrEmpty(dn))
                return result;
            int start = 0;
            for (int i = 0; i < dn.Length; i++)
            {
                // The backslash and the character after it are skipped together, so "CN=Smith\,
                // Bob,OU=X" splits into "CN=Smith\, Bob" and "OU=X".
                if (dn[i] == '\\')
                    i++;
                else if (dn[i] == ',')
                {
                    result.Add(dn.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }
            // The text after the last comma is always added, so a trailing comma, as in "CN=A,",
            // yields an empty last RDN.
            result.Add(dn.Substring(start).Trim());
            return result;
        }

        private static void SplitRdn(string rdn, out string type, out string value)
        {
            // Only the first '=' splits, so a value may itself contain '='. Without any '=', the
            // type is empty and the whole RDN becomes the value.
            int index = rdn.IndexOf('=');
            type = index < 0 ? string.Empty : rdn.Substring(0, index).Trim();
            value = Unescape(index < 0 ? rdn : rdn.Substring(index + 1).Trim());
        }

        private static string Unescape(string value)
        {
            StringBuilder builder = new StringBuilder(value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                // An escaped character is kept without its backslash, so "Smith\, Bob" becomes
                // "Smith, Bob"; a lone backslash at the end is kept.
                if (value[i] == '\\' && i + 1 < value.Length)
                    i++;
                builder.Append(value[i]);
            }
            return builder.ToString();
        }

        public static string GetRdn(string dn)
        {
            List<string> rdns = SplitRdns(dn);
            // A null or empty DN has no RDNs and gives an empty string.
            return rdns.Count == 0 ? string.Empty : rdns[0];
        }

        public static string GetChildName(string dn)
        {
            string type, value;
            SplitRdn(GetRdn(dn), out type, out value);
            return value;
        }

        public static string GetParentDN(string dn)
        {
            List<string> rdns = SplitRdns(dn);
            // The remaining RDNs are rejoined with bare commas, so "CN=A, OU=X, DC=c" gives
            // "OU=X,DC=c"; a single RDN has no parent and gives an empty string.
            return rdns.Count < 2 ? string.Empty : string.Join(",", rdns.GetRange(1, rdns.Count - 1));
        }

        public static void SplitDN(string dn, out string parentDN, out string name, out string rdnType)
        {
            parentDN = GetParentDN(dn);
            SplitRdn(GetRdn(dn), out rdnType, out name);
        }

        /// <summary>
        /// The domain part of a DN: its RDNs from the first DC= on.
        /// </summary>
        public static string GetADNamingContext(string dn)
        {
            List<string> rdns = SplitRdns(dn);
            // With no DC= RDN, the result is empty.
            int first = rdns.FindIndex(r => r.StartsWith("DC=", StringComparison.OrdinalIgnoreCase));
            return first < 0 ? string.Empty : string.Join(",", rdns.GetRange(first, rdns.Count - first));
        }

        /// <summary>
        /// "CN=A,OU=X,DC=c,DC=com" gives "c.com/X/A".
        /// </summary>
        public static string GetCanonicalName(string dn)
        {
            List<string> domain = new List<string>();
            List<string> path = new List<string>();
            foreach (string rdn in SplitRdns(dn))
            {
                string type, value;
                SplitRdn(rdn, out type, out value);
                // DC values keep their order, and every other value is inserted at the front. For
                // "CN=A,OU=X,DC=c,DC=com", path becomes ["X","A"] and domain becomes ["c","com"],
                // giving "c.com/X/A".
                if (string.Equals(type, "DC", StringComparison.OrdinalIgnoreCase))
                    domain.Add(value);
                else
                    path.Insert(0, value);
            }
            // With no DC parts, the domain text is empty and the result starts with a slash, as in
            // "/X/A".
            path.Insert(0, string.Join(".", domain));
            return string.Join("/", path);
        }

        /// <summary>
        /// A readable name for a DN: its canonical name.
        /// </summary>
        public static string GetFormattedNameFromDn(string dn)
        {
            return string.IsNullOrEmpty(dn) ? string.Empty : GetCanonicalName(dn);
        }

        /// <summary>
        /// Compares two DNs ignoring case and the spaces around separators.
        /// </summary>
        public static bool EqualDN(string dn1, string dn2)
        {
            // Two nulls are equal; a null never equals a non-null DN.
            if (dn1 == null || dn2 == null)
                return dn1 == dn2;
            return string.Equals(Normalize(dn1), Normalize(dn2), StringComparison.OrdinalIgnoreCase);
        }

        private static string Normalize(string dn)
        {
            List<string> rdns = SplitRdns(dn);
            for (int i = 0; i < rdns.Count; i++)
            {
                int index = rdns[i].IndexOf('=');
                // Spaces around '=' are trimmed, so "cn = A , dc=x" compares as "cn=A,dc=x". An
                // RDN without '=', or with '=' first, stays as it is, and escapes are compared
                // literally.
                if (index > 0)
                    rdns[i] = rdns[i].Substring(0, index).Trim() + "=" + rdns[i].Substring(index + 1).Trim();
            }
            return string.Join(",", rdns);
        }

        /// <summary>
        /// An extended DN names the object by an identifier in angle brackets, as "&lt;SID=S-1-...&gt;".
        /// </summary>
        public static bool IsExtendedDN(string dn)
        {
            return !string.IsNullOrEmpty(dn) && dn.StartsWith("<") && dn.IndexOf('>') > 0;
        }

        public static bool ExtractSidFromSidDN(string dn, ref SecurityIdentifier sid)
        {
            if (!IsExtendedDN(dn) || !dn.StartsWith(SidDNPrefix, StringComparison.OrdinalIgnoreCase))
                return false;
            // The SID text runs from after "<SID=" up to the first '>'. On false, sid is left as
            // the caller passed it.
            return TryParseSid(dn.Substring(SidDNPrefix.Length, dn.IndexOf('>') - SidDNPrefix.Length), ref sid);
        }

        /// <summary>
        /// A foreign security principal is "CN=S-1-...,CN=ForeignSecurityPrincipals,...".
        /// </summary>
        public static bool ExtractSidFromFspDN(string dn, out SecurityIdentifier sid)
        {
            sid = null;
            // The parent must continue after the container RDN, so a DN whose parent is just
            // "CN=ForeignSecurityPrincipals" gives false.
            if (!GetParentDN(dn).StartsWith(FspContainer + ",", StringComparison.OrdinalIgnoreCase))
                return false;
            return TryParseSid(GetChildName(dn), ref sid);
        }

        /// <summary>
        /// Reads a SID from its "S-1-..." text; anything else is no SID.
        /// </summary>
        private static bool TryParseSid(string text, ref SecurityIdentifier sid)
        {
            try
            {
                // Any exception from parsing, including one for null or malformed text, turns into
                // false.
                sid = new SecurityIdentifier(text);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static string ToBinHexString(byte[] data)
        {
            // Each byte gives two uppercase hex digits, so {0x0A, 0xFF} gives "0AFF"; null data
            // throws.
            StringBuilder builder = new StringBuilder(data.Length * 2);
            foreach (byte b in data)
                builder.Append(b.ToString("X2"));
            return builder.ToString();
        }
    }
}
