/*
 * Bit flags: the low bits pick account kinds, and the bits from 0x100 up pick inactivity criteria.
 */
using System;
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    [Flags]
    public enum InactiveAccountFlags
    {
        None = 0x0,
        Users = 0x1,
        Computers = 0x2,
        /// <summary>
        /// These combined values are marked XmlIgnore. All, 0x703, is both kinds plus all three
        /// criteria.
        /// </summary>
        [XmlIgnore] UsersAndComputers = 0x3,
        AccountExpiration = 0x100,
        LastPasswordChange = 0x200,
        LastLogon = 0x400,
        [XmlIgnore] All = 0x703,
    }
}
