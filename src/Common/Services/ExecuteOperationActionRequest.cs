/*
 * Defines the ExecuteOperationAction request, which adds an operation ID to the action, parameters
 * and attributes of its base class. It owns one response object, created with the request, that
 * both GetResponse and the Response property return.
 */
using System.Xml.Serialization;
using ActiveRoles.Requests;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
    public class ExecuteOperationActionRequest : ExecuteActionRequest
    {
        private string _operationID;
        private readonly ExecuteOperationActionResponse _response = new ExecuteOperationActionResponse();

        internal ExecuteOperationActionRequest()
            :
            base("ExecuteOperationAction")
        {
        }

        protected override Response GetResponse()
        {
            return _response;
        }

        public ExecuteOperationActionResponse Response
        {
            get { return _response; }
        }

        public static ExecuteOperationActionRequest Create()
        {
            // The cast throws InvalidCastException if the base Create returns some other request
            // class for this type name.
            return (ExecuteOperationActionRequest)Create("ExecuteOperationAction");
        }

        public string OperationID
        {
            get { return _operationID; }
            set { _operationID = value; }
        }
    }
}
