using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration
{
	/// <summary>
	/// Represents a collection of ObjectInformation
	/// </summary>
	[XmlRoot("ObjectInformationCollection", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
	public class ObjectInformationCollection
	{
		/// <summary>
		/// Gets/sets the array of ObjectInformation items
		/// </summary>
		[XmlArray("ObjectInformations")]
		[XmlArrayItem("ObjectInformation")]
		public ObjectInformation[] Objects
		{
			get { return _array; }
			set { _array = value; }
		}

		/// <summary>
		/// Returns an XML serialized representation of the object
		/// </summary>
		/// <returns>XML representation of the object</returns>
		public string ToXml()
		{
			// The writer omits the XML declaration and indents, so the result is a readable
			// fragment suited to embedding in other text.
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.OmitXmlDeclaration = true;
			using (XmlWriter writer = XmlWriter.Create(builder, settings))
			{
				// Disposing the XmlWriter flushes it into the StringBuilder; reading the builder
				// earlier could return partial output.
				ToXml(writer);
			}
			return builder.ToString();
		}

		/// <summary>
		/// Saves XML serialized representation of the object
		/// </summary>
		/// <returns>XmlWriter to write the XML to</returns>
		public void ToXml(XmlWriter destination)
		{
			_serializer.Serialize(destination, this);
		}

		/// <summary>
		/// Creates an instance of the ObjectInformationCollection
		/// </summary>
		/// <param name="source">XmlReader from which to deserialize the object</param>
		public static ObjectInformationCollection FromXml(XmlReader source)
		{
			return (ObjectInformationCollection)_serializer.Deserialize(source);
		}

		/// <summary>
		/// Creates an instance of the ObjectInformationCollection
		/// </summary>
		/// <param name="xml">XML representation of the object</param>
		public static ObjectInformationCollection FromXml(string xml)
		{
			// Both readers are disposed after deserialization finishes, because FromXml(XmlReader)
			// consumes the stream synchronously.
			using (StringReader r = new StringReader(xml))
				using (XmlReader reader = XmlReader.Create(r))
					return FromXml(reader);
		}

		/// <remarks/>
		public ObjectInformationCollection()
		{
		}

		/// <summary>
		/// XmlSerializer construction is costly, so one static instance is shared by every
		/// serialize and deserialize call.
		/// </summary>
		private static XmlSerializer _serializer = new XmlSerializer(typeof(ObjectInformationCollection));
		private ObjectInformation[] _array;
	}
}
