/*
 * Defines the WorkflowTaskSearch request, which adds an IncludeOperations flag to the search
 * settings of its base class. It owns one response object, created with the request, that both
 * GetResponse and the Response property return.
 */
using System.Xml.Serialization;
using ActiveRoles.Requests;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
    public class WorkflowTaskSearchRequest : WorkflowObjectSearchRequest
    {
        private bool _includeOperations;
        private readonly WorkflowTaskSearchResponse _response = new WorkflowTaskSearchResponse();

        internal WorkflowTaskSearchRequest()
            : base("WorkflowTaskSearch")
        {
        }

        protected override Response GetResponse()
        {
            return _response;
        }

        public WorkflowTaskSearchResponse Response
        {
            get { return _response; }
        }

        public static WorkflowTaskSearchRequest Create()
        {
            // The cast throws InvalidCastException if the base Create returns some other request
            // class for this type name.
            return (WorkflowTaskSearchRequest)Create("WorkflowTaskSearch");
        }

        public bool IncludeOperations
        {
            get { return _includeOperations; }
            set { _includeOperations = value; }
        }
    }
}
