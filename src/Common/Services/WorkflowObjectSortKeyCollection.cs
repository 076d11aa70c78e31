/*
 * A plain Collection of sort keys with no checks, so null and duplicate keys are accepted.
 */
using System.Collections.ObjectModel;

namespace ActiveRoles.Common.Services
{
    public class WorkflowObjectSortKeyCollection : Collection<WorkflowObjectSortKey>
    {
        public WorkflowObjectSortKeyCollection()
        {
        }
    }
}
