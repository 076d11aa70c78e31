/*
 * Group type as a single choice: Security is 0 and Distribution is 1.
 */
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    public enum GroupType
    {
        Security,
        Distribution,
    }
}
