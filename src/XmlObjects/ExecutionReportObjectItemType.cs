/*
 * How an object in an execution report is identified: by DN, Guid, Sid or OperationID, or None.
 */
using System;
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    public enum ExecutionReportObjectItemType
    {
        None,
        DN,
        Guid,
        Sid,
        OperationID,
    }
}
