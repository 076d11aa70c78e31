using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    /// <summary>
    /// Specifies execute task action Response type.
    /// </summary>
    [XmlRoot( "ExecuteTaskActionResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer" )]
    public class XmlExecuteTaskActionResponse
    {

    }
}
