/*
 * Bit flags that choose which ownership links to include: primary, secondary or indirect.
 */
using System;
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    [Flags]
    public enum ManagedResourcesFlags
    {
        None = 0x0,
        PrimaryOwner = 0x1,
        SecondaryOwner = 0x2,
        IndirectOwnership = 0x4,
    }
}
