/*
 * Base for the search responses. It adds a settable cookie, null until set, and a LastPage flag,
 * false until set. The protected constructor means only subclasses create it.
 */
using System.Xml.Serialization;
using ActiveRoles.Requests;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
    public abstract class WorkflowObjectSearchResponse : Response
    {
        private string _cookie;
        private bool _lastPage;

        public string Cookie
        {
            get { return _cookie; }
            set { _cookie = value; }
        }

        public bool LastPage
        {
            get { return _lastPage; }
            set { _lastPage = value; }
        }

        protected WorkflowObjectSearchResponse()
        {
        }
    }
}
