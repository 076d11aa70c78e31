/*
 * Defines the OperationSearch request, which adds an IncludeTasks flag to the filter, paging and
 * sort settings of its base class. It owns one response object that GetResponse and Response both
 * return.
 */
using System.Xml.Serialization;
using ActiveRoles.Requests;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
    public class OperationSearchRequest : WorkflowObjectSearchRequest
    {
        private bool _includeTasks;
        private readonly OperationSearchResponse _response = new OperationSearchResponse();

        internal OperationSearchRequest()
            : base("OperationSearch")
        {
        }

        /// <summary>
        /// Because this override is sealed, subclasses cannot make GetResponse differ from
        /// Response.
        /// </summary>
        protected sealed override Response GetResponse()
        {
            return _response;
        }

        public OperationSearchResponse Response
        {
            get { return _response; }
        }

        public static OperationSearchRequest Create()
        {
            // The cast throws InvalidCastException if the base Create returns another class for
            // this type name.
            return (OperationSearchRequest)Create("OperationSearch");
        }

        public bool IncludeTasks
        {
            get { return _includeTasks; }
            set { _includeTasks = value; }
        }
    }
}
