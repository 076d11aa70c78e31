using System.Collections.Generic;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services
{
    /// <summary>
    /// The object that started an operation or took an action on it.
    /// </summary>
    [XmlRoot("Initiator", Namespace = XmlNamespaces.ARS)]
    public class InitiatorInformation : ObjectInformation
    {
        public InitiatorInformation()
        {
        }

        public InitiatorInformation(ObjectInformation source)
            : base(source)
        {
        }

        public InitiatorInformation Clone()
        {
            return new InitiatorInformation(this);
        }
    }

    /// <summary>
    /// An LDAP search filter as a tree: a comparison of Name with Value, or Subfilters joined
    /// by And, Or or Not.
    /// </summary>
    public class LdapFilter
    {
        public string Name { get; set; }

        public WorkflowObjectFilterOperator Operator { get; set; }

        public string Value { get; set; }

        public IList<LdapFilter> Subfilters { get; set; }
    }
}
