/*
 * Builds case-insensitive lookups of claim types, keyed by Cn, and of attribute schema entries,
 * keyed by Name, from an access-rule definition context. It then answers which claims and
 * attributes share a value type or syntax. The constructor fills both maps and also builds a table
 * from four claim value types to the names of attributes whose syntax is in that type's OID list.
 * Every query afterwards only reads these maps. A null context leaves ForestDn null and all maps
 * empty, and the Get methods return null for an unknown name or value type rather than an empty
 * sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ActiveRoles.XmlObjects;
using ActiveRoles.Common.Services.Configuration;

namespace ActiveRoles.Common.Services.AccessRules
{
    public class AccessRuleContextHelper
    {
        #region Fields
        private readonly Dictionary<string, ClaimType> _claims = new Dictionary<string, ClaimType>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, AttributeSchemaEntry> _attributes = new Dictionary<string, AttributeSchemaEntry>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Filled only by Initialize, and only for the four value types listed there. Any other
        /// type, or any type when the context was null, has no entry.
        /// </summary>
        private readonly Dictionary<ClaimValueType, List<string>> _attributeByClaimType = new Dictionary<ClaimValueType, List<string>>();
        #endregion

        #region Constructor
        public AccessRuleContextHelper(XmlAccessRuleDefinitionContext context)
        {
            if (context != null)
            {
                ForestDn = context.ForestDn;
                Initialize(context.Claims, context.Attributes);
            }
        }
        #endregion

        #region Public methods
        public string ForestDn { get; private set; }

        public IEnumerable<ClaimType> Claims
        {
            get { return _claims.Values; }
        }

        public IEnumerable<AttributeSchemaEntry> Attributes
        {
            get { return _attributes.Values; }
        }

        public ClaimType GetClaim(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            ClaimType claim;
            // TryGetValue leaves claim null on a miss, so an unknown name yields null, not an
            // exception.
            _claims.TryGetValue(name, out claim);
            return claim;
        }

        public bool IsAttributePresent(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            return _attributes.ContainsKey(name);
        }

        public IEnumerable<string> GetAttributesForClaim(ClaimValueType type)
        {
            List<string> names;
            _attributeByClaimType.TryGetValue(type, out names);
            // Yields null for a value type with no entry. A listed type with no matching
            // attributes yields an empty list instead.
            return names;
        }

        public IEnumerable<string> GetAttributesForAttributes(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            AttributeSchemaEntry property;
            if (!_attributes.TryGetValue(name, out property))
                return null;

            // Compares Syntax strings case-insensitively, so the named attribute itself is in the
            // result. The query is lazy and scans _attributes again on each enumeration.
            return _attributes.Values.Where(e => string.Equals(property.Syntax, e.Syntax, StringComparison.OrdinalIgnoreCase)).Select(e => e.Name);
        }

        public IEnumerable<ClaimType> GetClaimsForClaim(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            ClaimType type;
            if (!_claims.TryGetValue(name, out type))
                return null;

            // Value types must be exactly equal. The named claim itself is included, and the
            // sequence is evaluated lazily.
            return _claims.Values.Where(e => e.ClaimValueType == type.ClaimValueType);
        }

        public IEnumerable<ClaimType> GetClaimsForAttribute(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            AttributeSchemaEntry property;
            if (!_attributes.TryGetValue(name, out property))
                return null;

            // Converts the attribute's syntax to a claim value type through ClaimTypeHelper. If no
            // claim has that type, the result is empty but not null.
            ClaimValueType claimType = ClaimTypeHelper.GetClaimValueType(property.Syntax);
            return _claims.Values.Where(e => e.ClaimValueType == claimType);
        }
        #endregion

        #region Private methods
        private void Initialize(IEnumerable<ClaimType> claims, IEnumerable<AttributeSchemaEntry> attributes)
        {
            // Uses indexer assignment, not Add, so a later claim whose Cn matches an earlier one
            // in any case replaces it instead of throwing. A null Cn throws here.
            foreach (var claim in claims)
                _claims[claim.Cn] = claim;

            foreach (var attribute in attributes)
                _attributes[attribute.Name] = attribute;

            // The four types are fixed and distinct, so the Add below never meets an existing key.
            foreach (var type in new HashSet<ClaimValueType> {ClaimValueType.CaseSensitiveString, ClaimValueType.String, ClaimValueType.Int64, ClaimValueType.UInt64})
            {
                List<string> names = new List<string>();
                _attributeByClaimType.Add(type, names);
                string[] oids = ClaimTypeHelper.GetOIDs(type);
                foreach (var item in _attributes.Values)
                {
                    // BinarySearch is only correct if oids is sorted as the default string
                    // comparer orders it. A negative result means the syntax is not in the list,
                    // so the attribute is skipped.
                    if (Array.BinarySearch(oids, item.Syntax) < 0)
                        continue;
                    names.Add(item.Name);
                }
            }
        }
        #endregion
    }
}
