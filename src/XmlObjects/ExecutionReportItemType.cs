/*
 * Kinds of execution report item, from plain text and sections to operations, attribute tables and
 * lists.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    public enum ExecutionReportItemType
    {
        Text,
        Section,
        Operation,
        AttributeTable,
        ObjectList,
        List,
    }
}
