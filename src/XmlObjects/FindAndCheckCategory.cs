/*
 * Search categories, each a single bit, so several can be OR-ed into one value.
 */
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    public enum FindAndCheckCategory
    {
        None = 0,
        UsersContactsGroups = 0x1,
        Users = 0x2,
        Contacts = 0x4,
        Groups = 0x8,
        ADLDSUsers = 0x10,
        ADLDSGroups = 0x20,
        Computers = 0x40,
        Printers = 0x80,
        OU = 0x100,
        SharedFolders = 0x200,
        ManagedUnits = 0x400,
        PolicyObjects = 0x800,
        AccessTemplates = 0x1000,
        CustomSearch = 0x2000,
        ExchangeRecipients = 0x4000,
        /// <summary>
        /// 0x63CF is 0x4000 + 0x2000 + 0x200 + 0x100 + 0x80 + 0x40 + 0xF. It leaves out the ADLDS
        /// bits, ManagedUnits, PolicyObjects and AccessTemplates.
        /// </summary>
        AllAD = 0x63CF, // UsersContactsGroups, Users, Contacts, Groups, Computers, Printers, OU, SharedFolders, CustomSearch, ExchangeRecipients
        /// <summary>
        /// Categories from 0x8000 up lie outside AllAD; bit 0x10000 is not used here.
        /// </summary>
        InactiveAccounts = 0x8000,
        ADLDSProxyObjects = 0x20000,
        UsersGoingToExpire = 0x40000,
    }
}
