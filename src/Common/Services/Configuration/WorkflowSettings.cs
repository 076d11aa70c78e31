/*
 * Stores how a workflow runs: the account it runs as, written as the AccountType element, and
 * whether approval is enforced. New settings run as the service account with approval not
 * enforced.
 */
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
    public class WorkflowSettings
    {
        [XmlElement( "AccountType" )]
        public AccountType RunAs
        {
            get;
            set;
        }

        [XmlElement( "EnforceApproval" )]
        public bool EnforceApproval
        {
            get;
            set;
        }

        public WorkflowSettings()
        {
            RunAs = AccountType.ServiceAccount;
        }

        public WorkflowSettings( WorkflowSettings obj )
        {
            // Copies both values one by one. A null argument throws NullReferenceException.
            this.RunAs = obj.RunAs;
            this.EnforceApproval = obj.EnforceApproval;
        }
    }
}
