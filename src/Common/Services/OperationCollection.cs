/*
 * A plain Collection of Operation with no added behaviour.
 */
using System.Collections.ObjectModel;

namespace ActiveRoles.Common.Services
{
    public class OperationCollection : Collection<Operation>
    {
    }
}
