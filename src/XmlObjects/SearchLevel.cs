/*
 * Search depth, with ChildsOnly as 0, the default, and All as 1.
 */
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    public enum SearchLevel
    {
        ChildsOnly,
        All,
    }
}
