/*
 * Maps XML root element names to registered types and keeps one XmlSerializer per type, so a
 * document can be read back without the caller naming its type. RegisterType must run before
 * Deserialize(string), Deserialize(XmlReader), CanSerializeObject or CanDeserializeDocument can
 * recognise a type. Serialize and Deserialize(Type, string) need no registration, because
 * GetSerializer builds serializers on demand for any type. One lock guards both dictionaries, so
 * one instance can be shared between threads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace ActiveRoles.XmlSerialization
{
    /// <summary>
    /// Serializes the registered XML object types. A document is read back as the registered type
    /// whose root element has the document's name and namespace.
    /// </summary>
    public class ArsXmlSerializer
    {
        /// <summary>
        /// Every read and write of the two dictionaries below takes this lock.
        /// </summary>
        private readonly object _sync = new object();
        /// <summary>
        /// Maps a qualified root name (local name plus namespace, empty when there is none) to a
        /// type. Only RegisterType fills it.
        /// </summary>
        private readonly Dictionary<XmlQualifiedName, Type> _rootTypes = new Dictionary<XmlQualifiedName, Type>();
        /// <summary>
        /// Caches serializers by type. GetSerializer fills it lazily, and it is never emptied.
        /// </summary>
        private readonly Dictionary<Type, XmlSerializer> _serializers = new Dictionary<Type, XmlSerializer>();

        /// <summary>
        /// Makes the type known by its root element; registering it again changes nothing.
        /// </summary>
        public void RegisterType(Type type)
        {
            // The key is the XmlRoot element name, or the type's simple name when the attribute is
            // missing or has no name. The namespace is the attribute's, or empty. For example,
            // DeprovisionReports is keyed by deprovisionReports in its declared namespace.
            XmlRootAttribute root = (XmlRootAttribute)Attribute.GetCustomAttribute(type, typeof(XmlRootAttribute));
            XmlQualifiedName name = new XmlQualifiedName(
                root != null && !string.IsNullOrEmpty(root.ElementName) ? root.ElementName : type.Name,
                root != null ? root.Namespace ?? string.Empty : string.Empty);
            lock (_sync)
            {
                Type registered;
                // A different type claiming a root name that is already taken is refused.
                // Registering the same type again only rewrites the same entry.
                if (_rootTypes.TryGetValue(name, out registered) && registered != type)
                    throw new InvalidOperationException(string.Format("The root element '{0}' is registered for {1}.", name, registered));
                _rootTypes[name] = type;
            }
        }

        public string Serialize(object o)
        {
            // The XML declaration is left out so the string holds only the element. The writer is
            // disposed before result is read, which flushes everything it buffered.
            StringWriter result = new StringWriter();
            using (XmlWriter writer = XmlWriter.Create(result, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                Serialize(o, writer);
            }
            return result.ToString();
        }

        public void Serialize(object o, XmlWriter writer)
        {
            // The serializer is chosen by the object's runtime type, so a subclass gets a
            // serializer of its own. A null o throws at GetType.
            GetSerializer(o.GetType()).Serialize(writer, o);
        }

        public object Deserialize(string xml)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                return Deserialize(reader);
            }
        }

        /// <summary>
        /// Uses the given type's serializer directly and skips the root-name lookup, so the type
        /// need not be registered.
        /// </summary>
        public object Deserialize(Type type, string xml)
        {
            using (StringReader reader = new StringReader(xml))
            {
                return GetSerializer(type).Deserialize(reader);
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when the root element is of no registered type.
        /// </summary>
        public object Deserialize(XmlReader reader)
        {
            // MoveToContent skips the declaration, comments and whitespace, so LocalName and
            // NamespaceURI are those of the root element.
            reader.MoveToContent();
            Type type = FindType(reader.LocalName, reader.NamespaceURI);
            if (type == null)
                throw new InvalidOperationException(string.Format("No XML object type is registered for the element '{0}' in '{1}'.", reader.LocalName, reader.NamespaceURI));
            return GetSerializer(type).Deserialize(reader);
        }

        /// <summary>
        /// Returns true only when the exact runtime type was registered. A subclass of a registered
        /// type does not count.
        /// </summary>
        public bool CanSerializeObject(object o)
        {
            if (o == null)
                return false;
            lock (_sync)
            {
                return _rootTypes.ContainsValue(o.GetType());
            }
        }

        public bool CanDeserializeDocument(XmlNode node)
        {
            // An XmlDocument is judged by its document element, and any other node is treated as
            // the root itself. A document with no element gives false.
            XmlDocument document = node as XmlDocument;
            XmlNode root = document != null ? document.DocumentElement : node;
            return root != null && FindType(root.LocalName, root.NamespaceURI) != null;
        }

        private Type FindType(string name, string ns)
        {
            Type type;
            lock (_sync)
            {
                // The lookup is an exact match on both the name and the namespace, with case
                // counting in each.
                return _rootTypes.TryGetValue(new XmlQualifiedName(name, ns), out type) ? type : null;
            }
        }

        private XmlSerializer GetSerializer(Type type)
        {
            lock (_sync)
            {
                XmlSerializer serializer;
                // Each type's serializer is built once and then reused. Building it inside the
                // lock keeps two threads from both adding the same type, which would make Add
                // throw.
                if (!_serializers.TryGetValue(type, out serializer))
                {
                    serializer = new XmlSerializer(type);
                    _serializers.Add(type, serializer);
                }
                return serializer;
            }
        }
    }
}
