using System;
using System.Xml.Serialization;
using System.Xml;
using System.Text;
using System.IO;

namespace ActiveRoles.Common.Services.Configuration
{
    /// <summary>
    /// The root element must carry this namespace, because XML whose root has no namespace fails to
    /// deserialize.
    /// </summary>
    [XmlRoot("ArsConditions", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class ArsConditionSerializer
    {
        /// <summary>
        /// Gets the value of a property to be serialized.
        /// </summary>
        public AdvancedCondition Condition { get; set; }

        #region Serialization

        /// <summary>
        /// XML serializer for the class.
        /// </summary>
        static private XmlSerializer _serializer =
            new XmlSerializer(typeof(ArsConditionSerializer));

        /// <summary>
        /// Serializes the current instance of the class to XML string.
        /// </summary>
        /// <returns>The string that contains serialized representation of the current instance.</returns>
        public string ToXml()
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings xws = new XmlWriterSettings();
            xws.Indent = true;
            xws.OmitXmlDeclaration = true;
            // The StringBuilder holds the full text only after the writer is disposed.
            using (XmlWriter xw = XmlWriter.Create(sb, xws))
            {
                this.ToXml(xw);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Serializes the current instance of the class to XML and writes
        /// the XML to the specified destination.
        /// </summary>
        /// <param name="destination">
        /// An <see cref="XmlWriter"/> capable of writing XML contents.
        /// </param>
        public void ToXml(XmlWriter destination)
        {
            _serializer.Serialize(destination, this);
        }

        /// <summary>
        /// Creates an instance of the <see cref="ArsConditionSerializer"/> class
        /// by deserializing an XML document acquired from the specified source.
        /// </summary>
        /// <param name="source">
        /// An <see cref="XmlReader"/> that acquires XML document, where the class instance
        /// comes from.
        /// </param>
        /// <returns>
        /// An <see cref="ArsConditionSerializer"/> instance generated from an XML.
        /// </returns>
        static public ArsConditionSerializer FromXml(XmlReader source)
        {
            return (ArsConditionSerializer)_serializer.Deserialize(source);
        }

        /// <summary>
        /// Creates an instance of the <see cref="ArsConditionSerializer"/> class
        /// by deserializing an XML document acquired from the specified string.
        /// </summary>
        /// <param name="xml">
        /// String that contains an XML document, where the class instance comes from.
        /// </param>
        /// <returns>
        /// An <see cref="ArsConditionSerializer"/> instance generated from an XML.
        /// </returns>
        static public ArsConditionSerializer FromXml(string xml)
        {
            using (StringReader sr = new StringReader(xml))
            using (XmlTextReader xtr = new XmlTextReader(sr))
            {
                // Disables fetching of external entities and DTDs while reading.
                xtr.XmlResolver = null;
                return ArsConditionSerializer.FromXml(xtr);
            }
        }

        #endregion
    }
}
