using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    /// <summary>
    /// Specifies execute operation action Response type.
    /// </summary>
    [XmlRoot( "ExecuteOperationActionResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer" )]
    public class XmlExecuteOperationActionResponse
    {

    }
}
