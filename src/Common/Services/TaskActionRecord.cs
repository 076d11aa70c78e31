/*
 * Pairs an ExecuteTaskActionRequest, whose response is reached through the request, with the
 * initiator of the action. It converts the record to and from XmlTaskActionRecord and an XML
 * string, using the serializer on Request. Request and response are written and read together;
 * with no request, only the initiator is kept.
 */
using ActiveRoles;
using ActiveRoles.XmlObjects;
using ActiveRoles.Requests;
using ActiveRoles.XmlSerialization;

namespace ActiveRoles.Common.Services
{
    public class TaskActionRecord
    {
        private ExecuteTaskActionRequest _request;

        private InitiatorInformation _initiator;
        public InitiatorInformation Initiator
        {
            get { return _initiator; }
            set { _initiator = value; }
        }

        public ExecuteTaskActionRequest Request
        {
            get { return _request; }
            set { _request = value; }
        }

        /// <summary>
        /// Derived from the request each time; there is no separate response field.
        /// </summary>
        public ExecuteTaskActionResponse Response
        {
            get 
            {
                if(_request == null)
                    return null;           
                
                return _request.Response;           
            }            
        }

        /// <summary>
        /// The response is serialized with the request passed in, and both results are cast to the
        /// XmlExecuteTaskAction types, so any other type throws InvalidCastException.
        /// </summary>
        public XmlTaskActionRecord ToXmlObject()
        {
            XmlTaskActionRecord o = new XmlTaskActionRecord();
            o.Initiator = _initiator;
            if(_request != null)
            {
                o.Request = (XmlExecuteTaskActionRequest)_request.ToXmlObject();
                o.Response = (XmlExecuteTaskActionResponse)_request.Response.ToXmlObject(_request);                
            }
            return o;
        }

        public static TaskActionRecord FromXml(string xml)
        {
            return FromXmlObject((XmlTaskActionRecord)ActiveRoles.Requests.Request.XmlSerializer.Deserialize(
                typeof(XmlTaskActionRecord), xml));
        }

        public string ToXml()
        {
            return ActiveRoles.Requests.Request.XmlSerializer.Serialize(ToXmlObject());
        }

        /// <summary>
        /// The deserialized request is cast to ExecuteTaskActionRequest, and only then is its
        /// response initialized from source.Response, because the response is reached through the
        /// request.
        /// </summary>
        public static TaskActionRecord FromXmlObject(XmlTaskActionRecord source)
        {
            TaskActionRecord r = new TaskActionRecord();
            r._initiator = source.Initiator;
            if (source.Request != null)
            {
                r._request = (ExecuteTaskActionRequest)ActiveRoles.Requests.Request.FromXmlObject(source.Request);
                r._request.Response.InitFromXmlObject(r._request, source.Response);
            }
            return r;
        }
    }
}
