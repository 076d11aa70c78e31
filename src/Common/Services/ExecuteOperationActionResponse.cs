/*
 * Response to ExecuteOperationAction; it carries no data of its own, reports a fixed request type
 * and returns the shared empty control collection.
 */
using System.Xml.Serialization;
using ActiveRoles.Requests;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
    public class ExecuteOperationActionResponse : Response
    {
        internal ExecuteOperationActionResponse()
        {
        }

        public override string RequestType
        {
            get { return "ExecuteOperationAction"; }
        }

        public override ArsControlCollection Controls
        {
            get { return EmptyArsControlCollection.Instance; }
        }
    }
}
