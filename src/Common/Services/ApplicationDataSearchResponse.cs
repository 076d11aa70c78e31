/*
 * Holds the result of an ApplicationDataSearch request. The cookie and last-page flag come from
 * the search base class, and the found items go into one collection that is created with the
 * response and never replaced. Controls is always the shared empty collection.
 */
using System.Xml.Serialization;
using ActiveRoles.Requests;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
    public class ApplicationDataSearchResponse : WorkflowObjectSearchResponse
    {
        private readonly ApplicationDataCollection _applicationDataCollection = new ApplicationDataCollection();

        internal ApplicationDataSearchResponse()
        {
        }

        public override string RequestType
        {
            get { return "ApplicationDataSearch"; }
        }

        public override ArsControlCollection Controls
        {
            get { return EmptyArsControlCollection.Instance; }
        }

        public ApplicationDataCollection ApplicationDataCollection
        {
            get { return _applicationDataCollection; }
        }
    }
}
