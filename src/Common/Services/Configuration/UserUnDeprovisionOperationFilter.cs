/*
 * Defines the operation filter for "UserUnDeprovision" requests. The object class defaults to
 * "user" and cannot be set to null. The filter counts as valid only for the classes "user" and
 * "inetOrgPerson".
 */
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
    public class UserUnDeprovisionOperationFilter : OperationFilter, IOperationFilterObjectClass
    {
        public UserUnDeprovisionOperationFilter()
        {
        }

        [XmlAttribute( "objectClass" )]
        public string ObjectClass
        {
            get
            {
                return m_objectClass;
            }

            set
            {
                ExceptionHelpers.ThrowIfNull( value );
                m_objectClass = value;
            }
        }

        public override string OperationType => "UserUnDeprovision";

        public override bool IsValid()
        {
            // The comparison is ordinal and case-sensitive, so "User" or "inetorgperson" fails
            // validation.
            return m_objectClass == "user" || m_objectClass == "inetOrgPerson";
        }

        private string m_objectClass = "user";
    }
}
