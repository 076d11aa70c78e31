using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;
using ActiveRoles.Requests;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
    /// <summary>
    /// Holds the request id returned when an approval starts, written as a single requestId
    /// element.
    /// </summary>
    public class ApprovalInitiationResponse : IXmlSerializable
    {
        private string requestId;

        public string RequestId
        {
            get { return this.requestId; }
        }

        #region IXMLSerializable implementation

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Moves past the wrapper element's start tag so that the reader is on the requestId
            // element, and past its end tag after it, so that the reader is on what follows.
            reader.Read();
            this.requestId = reader.ReadElementString("requestId");
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteElementString("requestId", this.requestId);
        }
        #endregion
    }
}
