/*
 * Bit flags selecting indirect and pending members; None selects neither.
 */
using System;
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    [Flags]
    public enum GroupForMembersFlags
    {
        None = 0x0,
        IndirectMembers = 0x1,
        PendingMembers = 0x2,
    }
}
