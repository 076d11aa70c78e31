/*
 * Defines the ExecuteTaskAction request, which adds a task ID to the action, parameters and
 * attributes of its base class. It owns one response object that both GetResponse and Response
 * return.
 */
using System.Xml.Serialization;
using ActiveRoles.Requests;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
    public class ExecuteTaskActionRequest : ExecuteActionRequest
    {
        private string _taskID;
        private ExecuteTaskActionResponse _response = new ExecuteTaskActionResponse();

        internal ExecuteTaskActionRequest()
            :
            base("ExecuteTaskAction")
        {
        }

        /// <summary>
        /// Because this override is sealed, no subclass can make GetResponse return an object other
        /// than the one in Response.
        /// </summary>
        protected sealed override Response GetResponse()
        {
            return _response;
        }

        public ExecuteTaskActionResponse Response
        {
            get { return _response; }
        }

        public static ExecuteTaskActionRequest Create()
        {
            // The cast throws InvalidCastException if the base Create returns another class for
            // this type name.
            return (ExecuteTaskActionRequest)Create("ExecuteTaskAction");
        }

        public string TaskID
        {
            get { return _taskID; }
            set { _taskID = value; }
        }
    }
}
