/*
 * Group scope as plain sequential values starting at 0, not as GroupFlags bits.
 */
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    public enum GroupScope
    {
        DomainLocal,
        Global,
        Universal,
    }
}
