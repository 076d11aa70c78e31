/*
 * Bit flags that choose which kinds of Exchange recipients to include; values are combined with
 * bitwise OR.
 */
using System;
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    [Flags]
    public enum ExchangeRecipients
    {
        None = 0x0,
        UsersWithExchangeMailbox = 0x1,
        UsersWithExternalEmail = 0x2,
        Groups = 0x4,
        Contacts = 0x8,
        PublicFolders = 0x10,
        DistributionGroups = 0x20,
        RoomMailboxes = 0x40,
        EquipmentMailboxes = 0x80,
        LinkedMailboxes = 0x100,
        SharedMailboxes = 0x200,
        /// <summary>
        /// All is 0xffff, so it covers every defined flag and the spare bits. It is marked
        /// XmlIgnore for the serializer.
        /// </summary>
        [XmlIgnore] All = 0xffff,
    }
}
