using System.Xml.Serialization;
using ActiveRoles.Common.Services;

namespace ActiveRoles.XmlObjects
{
    // Represents an application data search request in XML serialization

    [XmlRoot("ApplicationDataSearchRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlApplicationDataSearchRequest : IXmlObjectRequestType
    {
        // Returns the name of the request type to be sent to ADSI service

        public string RequestType
        {
            // This fixed name must match the case label that the request type provider uses for
            // this request.
            get { return "ApplicationDataSearch"; }
        }


        [XmlElement("Filter")]
        public WorkflowObjectFilter Filter;

        /// <summary>
        /// The page size is written as an attribute, so an unset value is sent as 0.
        /// </summary>
        [XmlAttribute("pageSize")]
        public int PageSize;
    }
}
