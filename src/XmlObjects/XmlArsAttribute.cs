using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    /// <summary>
    /// The XML form of a directory attribute.
    /// </summary>
    public class XmlArsAttribute
    {
        [XmlAttribute("name")]
        public string Name;

        [XmlAttribute("operation")]
        public ArsAttributeOperation Operation;

        [XmlAttribute("type")]
        public ArsAttributeType Type;

        [XmlElement("Value")]
        public XmlArsAttributeValue[] Values;
    }

    public class XmlArsAttributeName
    {
        [XmlAttribute("name")]
        public string Name;
    }

    /// <summary>
    /// One attribute value as its XML text.
    /// </summary>
    public class XmlArsAttributeValue
    {
        [XmlText]
        public string XmlValue;
    }

    /// <summary>
    /// Base of the XML objects that record the version of the format that wrote them.
    /// </summary>
    public class XmlArsVersioningSupport
    {
        [XmlAttribute("version")]
        public string Version;
    }

    /// <summary>
    /// An XML request object names the request type it is converted to and from.
    /// </summary>
    public interface IXmlObjectRequestType
    {
        string RequestType { get; }
    }
}
