/*
 * Groups an initiator with an operation action request and its response, so all three are written
 * to and read from XML as one record.
 */
using System.Xml.Serialization;
using XmlObjects = ActiveRoles.XmlObjects;

using ActiveRoles.Requests;
using ActiveRoles.Common.Services;
using XmlIgnore = System.Xml.Serialization.XmlIgnoreAttribute;

namespace ActiveRoles.XmlObjects
{
  [XmlRoot("OperationActionRecord", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
  public class XmlOperationActionRecord
  {
    [XmlElement("Initiator")]
    public ActiveRoles.Common.Services.InitiatorInformation Initiator;

    /// <summary>
    /// XmlSerializer leaves out a null element, so a record may hold a request without a response.
    /// </summary>
    [XmlElement("ExecuteOperationActionRequest")]
    public XmlExecuteOperationActionRequest Request;

    [XmlElement("ExecuteOperationActionResponse")]
    public XmlExecuteOperationActionResponse Response;
  }
}
