/*
 * Defines the ApplicationDataSearch request, which gets its filter, paging and sort settings from
 * the search base class. It owns a single response object, created with the request, that both
 * GetResponse and the Response property return.
 */
using System.Xml.Serialization;
using ActiveRoles.Requests;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
    public class ApplicationDataSearchRequest : WorkflowObjectSearchRequest
    {
        private readonly ApplicationDataSearchResponse _response = new ApplicationDataSearchResponse();

        internal ApplicationDataSearchRequest()
            : base("ApplicationDataSearch")
        {
        }

        protected override Response GetResponse()
        {
            return _response;
        }

        public ApplicationDataSearchResponse Response
        {
            get { return _response; }
        }

        public static ApplicationDataSearchRequest Create()
        {
            // The cast throws InvalidCastException if the base Create returns some other request
            // class for this type name.
            return (ApplicationDataSearchRequest)Create("ApplicationDataSearch");
        }
    }
}
