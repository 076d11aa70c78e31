/*
 * Status of an execution report item; None is 0, the default value.
 */
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    public enum ExecutionReportItemStatus
    {
        None,
        Success,
        Pending,
        Failed,
    }
}
