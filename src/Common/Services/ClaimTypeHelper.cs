using System;
using System.Collections.Generic;
using System.Linq;

namespace ActiveRoles.Common.Services
{
    /// <summary>
    /// The value type of a claim.
    /// </summary>
    public enum ClaimValueType
    {
        Unknown = 0,
        Int64 = 1,
        UInt64 = 2,
        String = 3,
        CaseSensitiveString = 4
    }

    /// <summary>
    /// The classes of object a claim type applies to.
    /// </summary>
    [Flags]
    public enum ClaimTypeAppliesToClass
    {
        None = 0,
        User = 1,
        Computer = 2
    }

    /// <summary>
    /// Maps attribute syntaxes (their OIDs) to the claim value types they can source.
    /// </summary>
    public static class ClaimTypeHelper
    {
        private static readonly Dictionary<string, ClaimValueType> _syntaxes = new Dictionary<string, ClaimValueType>
        {
            { "2.5.5.1", ClaimValueType.String },               // Distinguished name
            { "2.5.5.3", ClaimValueType.CaseSensitiveString },  // Case-sensitive string
            { "2.5.5.4", ClaimValueType.String },               // Case-insensitive string
            { "2.5.5.5", ClaimValueType.CaseSensitiveString },  // Printable or IA5 string
            { "2.5.5.12", ClaimValueType.String },              // Unicode string
            { "2.5.5.9", ClaimValueType.Int64 },                // Integer
            { "2.5.5.16", ClaimValueType.Int64 },               // Large integer
        };

        /// <summary>
        /// Unknown for a syntax that sources no claim.
        /// </summary>
        public static ClaimValueType GetClaimValueType(string syntax)
        {
            ClaimValueType type;
            return syntax != null && _syntaxes.TryGetValue(syntax, out type) ? type : ClaimValueType.Unknown;
        }

        /// <summary>
        /// The syntaxes of a claim value type, sorted for binary search.
        /// </summary>
        public static string[] GetOIDs(ClaimValueType type)
        {
            string[] result = _syntaxes.Where(e => e.Value == type).Select(e => e.Key).ToArray();
            Array.Sort(result);
            return result;
        }
    }
}
