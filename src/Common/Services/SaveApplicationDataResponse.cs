/*
 * Response to SaveApplicationData. It holds one settable Guid, which is Guid.Empty until assigned,
 * and returns the shared empty control collection.
 */
using System;
using System.Xml.Serialization;
using ActiveRoles.Requests;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
    public class SaveApplicationDataResponse : Response
    {
        private Guid _guid;

        internal SaveApplicationDataResponse()
        {
        }

        public override string RequestType
        {
            get { return "SaveApplicationData"; }
        }

        public override ArsControlCollection Controls
        {
            get { return EmptyArsControlCollection.Instance; }
        }

        public Guid Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }
    }
}
