using System;
using System.Collections.Generic;


namespace ActiveRoles.Common.Services
{
    public interface IEDSReportAttributeItem
    {
        string LdapName { get; }

        /// <summary>
        /// See the doc comments on OldValues and NewValues for the rule on multi-valued attributes.
        /// </summary>
        ArsAttributeType Type { get; }

        /// <summary>
        /// Original values of LDAP attribute; attribute must be single-valued in value.
        /// If attribute is multi-valued, the first value will be a string containing attribute values
        /// separated by semicolon (';').
        /// </summary>
        IList<object> OldValues { get; }

        /// <summary>
        /// Modified values of LDAP attribute; attribute must be single-valued in value.
        /// If attribute is multi-valued, the first value will be a string containing attribute values
        /// separated by semicolon (';').
        /// </summary>
        IList<object> NewValues { get; }
    }
}
