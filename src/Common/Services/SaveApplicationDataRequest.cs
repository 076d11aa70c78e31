/*
 * Defines the SaveApplicationData request, which carries one ApplicationData item, null until set.
 * It owns one response object, created with the request, that both GetResponse and the Response
 * property return.
 */
using System.Xml.Serialization;
using ActiveRoles.Requests;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
    public class SaveApplicationDataRequest : Request
    {
        private ApplicationData _applicationData;

        private readonly SaveApplicationDataResponse _response = new SaveApplicationDataResponse();

        internal SaveApplicationDataRequest()
            : base("SaveApplicationData")
        {
        }

        protected override Response GetResponse()
        {
            return _response;
        }

        public SaveApplicationDataResponse Response
        {
            get { return _response; }
        }

        public static SaveApplicationDataRequest Create()
        {
            // The cast throws InvalidCastException if the base Create returns another class for
            // this type name.
            return (SaveApplicationDataRequest)Create("SaveApplicationData");
        }

        public ApplicationData ApplicationData
        {
            get { return _applicationData; }
            set { _applicationData = value; }
        }
    }
}
