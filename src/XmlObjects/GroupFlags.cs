/*
 * Bit flags for a group's type, scope and state, combined with bitwise OR.
 */
using System;
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    [Flags]
    public enum GroupFlags
    {
        None = 0x0,
        Security = 0x1,
        Distribution = 0x2,
        /// <summary>
        /// Scopes are separate bits here, unlike the sequential GroupScope values.
        /// </summary>
        DomainLocal = 0x4,
        Global = 0x8,
        Universal = 0x10,
        DynamicGroup = 0x20,
        GroupFamily = 0x40,
        ControlledGroup = 0x80,
        Empty = 0x100,
        Published = 0x200,
        Deprovisioned = 0x400
    }
}
