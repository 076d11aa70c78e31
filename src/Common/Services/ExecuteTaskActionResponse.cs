/*
 * Response to ExecuteTaskAction; it holds no data, reports a fixed request type and returns the
 * shared empty control collection.
 */
using ActiveRoles.Requests;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
    public class ExecuteTaskActionResponse : Response
    {
        internal ExecuteTaskActionResponse()
        {
        }

        public override string RequestType
        {
            get { return "ExecuteTaskAction"; }
        }

        public override ArsControlCollection Controls
        {
            get { return EmptyArsControlCollection.Instance; }
        }
    }
}
