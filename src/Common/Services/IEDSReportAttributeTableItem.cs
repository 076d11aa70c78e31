/*
 * Declares a table report item of attribute rows keyed by LDAP name, with three column captions, a
 * two-column switch, and add, lookup and clear operations.
 */
using System;


namespace ActiveRoles.Common.Services
{
    public interface IEDSReportAttributeTableItem : IEDSReportItem
    {
        string Column1Name { get; set; }
        string Column2Name { get; set; }
        string Column3Name { get; set; }

        bool TwoColumns { get; set; }

        IEDSReportAttributeItem GetAttributeItem(string ldapName);

        IEDSReportAttributeItem AddAttributeItem(string ldapName, ArsAttributeType Type);

        void ClearAttributes();
    }
}
