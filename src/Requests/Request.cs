/*
 * Keeps a process-wide registry from request type names to providers, along with one shared XML
 * serializer. Requests and responses convert to and from XML by handing themselves to the provider
 * registered under their type name. A provider must be registered first: registration adds its XML
 * types to the serializer and its names to the registry. Every later Create, ToXml, FromXml or
 * response conversion looks the name up and throws NotSupportedException when it is absent.
 * Reading runs deserialization, then Create for an empty request of the named type, then the
 * provider's fill-in. Writing runs the other way.
 */
using System;
using System.Collections.Generic;
using ActiveRoles.Common;
using ActiveRoles.XmlObjects;
using ActiveRoles.XmlSerialization;

namespace ActiveRoles.Requests
{
    /// <summary>
    /// Creates the requests of the types it names and converts them to and from their XML objects.
    /// </summary>
    public interface IRequestTypeProvider
    {
        Request CreateRequest(string requestType);
        object ConvertRequestToXmlObject(Request request);
        object ConvertResponseToXmlObject(Request request);
        void ConvertXmlObjectToRequest(object xmlObject, Request destination);
        void ConvertXmlObjectToResponse(object xmlObject, Request destination);
        IList<string> SupportedRequestTypes { get; }
        IList<Type> SupportedXmlRequestTypes { get; }
    }

    /// <summary>
    /// A request of a type served by a registered provider, with its controls and its response.
    /// </summary>
    public abstract class Request
    {
        /// <summary>
        /// One lock guards both the provider map and the serializer registrations, because a
        /// Dictionary may not be read while another thread writes to it.
        /// </summary>
        private static readonly object _sync = new object();
        private static readonly Dictionary<string, IRequestTypeProvider> _providers = new Dictionary<string, IRequestTypeProvider>();
        /// <summary>
        /// Shared by every request and response, so all registered XML types live in one
        /// serializer.
        /// </summary>
        private static readonly ArsXmlSerializer _xmlSerializer = new ArsXmlSerializer();

        private readonly string _requestType;
        /// <summary>
        /// Not readonly because the setter may replace the collection, though never with null.
        /// </summary>
        private ArsControlCollection _controls = new ArsControlCollection();

        protected Request(string requestType)
        {
            ExceptionHelpers.ThrowIfNullOrEmpty(requestType, "requestType");
            _requestType = requestType;
        }

        public string RequestType
        {
            get { return _requestType; }
        }

        public string DN { get; set; }

        public ArsControlCollection Controls
        {
            get { return _controls; }
            set
            {
                ExceptionHelpers.ThrowIfNull(value, "value");
                _controls = value;
            }
        }

        /// <summary>
        /// Each subclass decides which response object it owns; Response only forwards to it.
        /// </summary>
        protected abstract Response GetResponse();

        public Response Response
        {
            get { return GetResponse(); }
        }

        public static ArsXmlSerializer XmlSerializer
        {
            get { return _xmlSerializer; }
        }

        /// <summary>
        /// Registers the provider for each request type it supports and its XML types with the
        /// serializer; registering the same provider again changes nothing.
        /// </summary>
        public static void RegisterRequestTypeProvider(IRequestTypeProvider provider)
        {
            ExceptionHelpers.ThrowIfNull(provider, "provider");
            lock (_sync)
            {
                foreach (Type type in provider.SupportedXmlRequestTypes)
                    _xmlSerializer.RegisterType(type);
                // Indexer assignment lets a later provider take over a name that an earlier one
                // registered.
                foreach (string requestType in provider.SupportedRequestTypes)
                    _providers[requestType] = provider;
            }
        }

        internal static IRequestTypeProvider GetProvider(string requestType)
        {
            IRequestTypeProvider provider;
            lock (_sync)
            {
                // The null test comes first because TryGetValue throws on a null key.
                if (requestType == null || !_providers.TryGetValue(requestType, out provider))
                    throw new NotSupportedException(string.Format("The request type '{0}' is not supported.", requestType));
            }
            // Returned after the lock is released, so provider calls never run under it.
            return provider;
        }

        public static Request Create(string requestType)
        {
            // The provider's own factory builds the instance, so the concrete class comes from
            // that provider's table.
            return GetProvider(requestType).CreateRequest(requestType);
        }

        public object ToXmlObject()
        {
            return GetProvider(RequestType).ConvertRequestToXmlObject(this);
        }

        public string ToXml()
        {
            return XmlSerializer.Serialize(ToXmlObject());
        }

        public static Request FromXmlObject(object xmlObject)
        {
            if (xmlObject == null)
                return null;
            // Response XML objects do not implement this interface, so passing one here throws
            // NotSupportedException.
            IXmlObjectRequestType typed = xmlObject as IXmlObjectRequestType;
            if (typed == null)
                throw new NotSupportedException(string.Format("{0} is not an XML request object.", xmlObject.GetType()));
            // The type name stored in the XML object, not its CLR class, chooses the empty request
            // that the provider then fills.
            Request request = Create(typed.RequestType);
            GetProvider(typed.RequestType).ConvertXmlObjectToRequest(xmlObject, request);
            return request;
        }

        public static Request FromXml(string xml)
        {
            return FromXmlObject(XmlSerializer.Deserialize(xml));
        }

        /// <summary>
        /// A deep copy made through XML, with the response and both control collections.
        /// </summary>
        public Request Clone()
        {
            // The request part makes a round trip through XML, so the clone shares no attribute
            // collections with this request.
            Request clone = FromXml(ToXml());
            // The response is serialized using this request and read back with the clone as the
            // destination.
            clone.Response.InitFromXml(Response.ToXml(this), clone);
            Controls.CopyTo(clone.Controls);
            // Controls is virtual, so a response may expose a read-only collection; the copy is
            // skipped in that case.
            if (!clone.Response.Controls.IsReadOnly)
                Response.Controls.CopyTo(clone.Response.Controls);
            return clone;
        }
    }

    /// <summary>
    /// The response of a request, converted to and from XML by the provider of its request type.
    /// </summary>
    public abstract class Response
    {
        private readonly ArsControlCollection _controls = new ArsControlCollection();

        protected Response()
        {
        }

        public abstract string RequestType { get; }

        public virtual ArsControlCollection Controls
        {
            get { return _controls; }
        }

        public Exception Error { get; set; }

        public string ErrorMessage
        {
            // The message of Error, or null when there is no error.
            get { return Error == null ? null : Error.Message; }
        }

        public object ToXmlObject(Request request)
        {
            // The type name comes from the response, but the provider receives the request,
            // because it reads the typed response through the request.
            return Request.GetProvider(RequestType).ConvertResponseToXmlObject(request);
        }

        public string ToXml(Request request)
        {
            return Request.XmlSerializer.Serialize(ToXmlObject(request));
        }

        public void InitFromXmlObject(Request request, object xmlObject)
        {
            Request.GetProvider(RequestType).ConvertXmlObjectToResponse(xmlObject, request);
        }

        public void InitFromXml(string xml, Request request)
        {
            InitFromXmlObject(request, Request.XmlSerializer.Deserialize(xml));
        }
    }
}
