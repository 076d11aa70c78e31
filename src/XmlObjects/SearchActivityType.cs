/*
 * Kind of search, from container contents to group members and direct reports.
 */
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    public enum SearchActivityType
    {
        Container,
        ManagedResources,
        GroupMembers,
        DirectReports,
        ASQ
    }
}
