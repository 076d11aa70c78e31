/*
 * Builds the eleven directory request types by name and converts each request, and its response,
 * to and from the XML objects that the serializer reads and writes. One static table ties each
 * type name to three factories: the request, its XML request object and its XML response object.
 * Every public member reaches its entry through GetEntry, so an unknown or null name fails the
 * same way everywhere. Outbound conversions create a fresh XML object and copy the DN, the
 * controls and the type-specific fields into it. Inbound conversions first check that the XML
 * object matches the destination's type, then fill that existing request or response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Requests
{
    /// <summary>
    /// The provider of the directory requests that an operation carries.
    /// </summary>
    public class DefaultRequestTypeProvider : IRequestTypeProvider
    {
        /// <summary>
        /// The private constructor reads no static field. Static initializers run in textual order,
        /// so this instance is built before _types is assigned, and that causes no problem.
        /// </summary>
        private static readonly DefaultRequestTypeProvider _instance = new DefaultRequestTypeProvider();

        // Each request type with the factories of its request and of its XML objects.
        private static readonly Dictionary<string, Tuple<Func<Request>, Func<XmlObjectRequest>, Func<XmlObjectResponse>>> _types =
            new Dictionary<string, Tuple<Func<Request>, Func<XmlObjectRequest>, Func<XmlObjectResponse>>>
            {
                { "CreateObject", Entry(() => new CreateObjectRequest(), () => new XmlCreateObjectRequest(), () => new XmlCreateObjectResponse()) },
                { "ModifyObject", Entry(() => new ModifyObjectRequest(), () => new XmlModifyObjectRequest(), () => new XmlModifyObjectResponse()) },
                { "RenameObject", Entry(() => new RenameObjectRequest(), () => new XmlRenameObjectRequest(), () => new XmlRenameObjectResponse()) },
                { "MoveObject", Entry(() => new MoveObjectRequest(), () => new XmlMoveObjectRequest(), () => new XmlMoveObjectResponse()) },
                { "CopyObject", Entry(() => new CopyObjectRequest(), () => new XmlCopyObjectRequest(), () => new XmlCopyObjectResponse()) },
                { "DeleteObject", Entry(() => new DeleteObjectRequest(), () => new XmlDeleteObjectRequest(), () => new XmlDeleteObjectResponse()) },
                { "UnDeleteObject", Entry(() => new UnDeleteRequest(), () => new XmlUnDeleteRequest(), () => new XmlUnDeleteResponse()) },
                { "Deprovision", Entry(() => new DeprovisionRequest(), () => new XmlDeprovisionRequest(), () => new XmlDeprovisionResponse()) },
                { "UndoDeprovision", Entry(() => new UndoDeprovisionRequest(), () => new XmlUndoDeprovisionRequest(), () => new XmlUndoDeprovisionResponse()) },
                { "RunScheduledWorkflow", Entry(() => new RunScheduledWorkflowRequest(), () => new XmlRunScheduledWorkflowRequest(), () => new XmlRunScheduledWorkflowResponse()) },
                { "GetAttributes", Entry(() => new GetAttributesRequest(), () => new XmlGetAttributesRequest(), () => new XmlGetAttributesResponse()) },
            };

        /// <summary>
        /// Private, so the only instance of this class is the one exposed by Instance.
        /// </summary>
        private DefaultRequestTypeProvider()
        {
        }

        public static IRequestTypeProvider Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Wraps the three factories in one tuple so each table row stays a single call. Item1
        /// makes the request, Item2 the XML request and Item3 the XML response, and every caller
        /// below relies on that order.
        /// </summary>
        private static Tuple<Func<Request>, Func<XmlObjectRequest>, Func<XmlObjectResponse>> Entry(
            Func<Request> request, Func<XmlObjectRequest> xmlRequest, Func<XmlObjectResponse> xmlResponse)
        {
            return Tuple.Create(request, xmlRequest, xmlResponse);
        }

        /// <summary>
        /// Each table key must equal the RequestType of both its Request subclass and its XML
        /// request class, otherwise ConvertXmlObjectToRequest rejects the XML. For example,
        /// "UnDeleteObject" is the type of both UnDeleteRequest and XmlUnDeleteRequest.
        /// </summary>
        private static Tuple<Func<Request>, Func<XmlObjectRequest>, Func<XmlObjectResponse>> GetEntry(string requestType)
        {
            Tuple<Func<Request>, Func<XmlObjectRequest>, Func<XmlObjectResponse>> entry;
            // The null test comes first because Dictionary.TryGetValue throws
            // ArgumentNullException on a null key. Both cases end in the same
            // NotSupportedException, whose message shows an empty name for null.
            if (requestType == null || !_types.TryGetValue(requestType, out entry))
                throw new NotSupportedException(string.Format("The request type '{0}' is not supported.", requestType));
            return entry;
        }

        public Request CreateRequest(string requestType)
        {
            // The factory runs on every call, so each request is new, with empty attributes,
            // controls and response.
            return GetEntry(requestType).Item1();
        }

        public object ConvertRequestToXmlObject(Request request)
        {
            // RequestType chooses the XML class. The fields that not every type has are copied by
            // the type tests that follow.
            XmlObjectRequest xml = GetEntry(request.RequestType).Item2();
            xml.DN = request.DN;
            // An empty control collection becomes null, so the serializer writes no Controls
            // element.
            xml.Controls = ConvertControlsToXmlObjects(request.Controls);
            // RenameObjectRequest derives from ModifyObjectRequest and XmlRenameObjectRequest from
            // XmlModifyObjectRequest, so a rename takes the Modify branch and the cast still
            // holds. A branch for a new subclass must sit above its base's branch. Types with no
            // extra fields, such as DeleteObject or Deprovision, match no branch and carry only DN
            // and controls.
            if (request is CreateObjectRequest)
                ((XmlCreateObjectRequest)xml).Attributes = ConvertAttributes(((CreateObjectRequest)request).Attributes);
            else if (request is ModifyObjectRequest)
            {
                ((XmlModifyObjectRequest)xml).Attributes = ConvertAttributes(((ModifyObjectRequest)request).Attributes);
                ((XmlModifyObjectRequest)xml).NewRdn = ((ModifyObjectRequest)request).NewRdn;
            }
            else if (request is MoveObjectRequest)
                ((XmlMoveObjectRequest)xml).NewContainerDN = ((MoveObjectRequest)request).NewContainerDN;
            else if (request is CopyObjectRequest)
            {
                ((XmlCopyObjectRequest)xml).Attributes = ConvertAttributes(((CopyObjectRequest)request).Attributes);
                ((XmlCopyObjectRequest)xml).SourceObjectDN = ((CopyObjectRequest)request).SourceObjectDN;
            }
            else if (request is UnDeleteRequest)
                ((XmlUnDeleteRequest)xml).LastKnownDN = ((UnDeleteRequest)request).LastKnownDN;
            return xml;
        }

        public object ConvertResponseToXmlObject(Request request)
        {
            // Only the response's controls and error are copied here; the response's own request
            // type is not consulted, because the entry comes from the request.
            XmlObjectResponse xml = GetEntry(request.RequestType).Item3();
            xml.Controls = ConvertControlsToXmlObjects(request.Response.Controls);
            // Only the exception's message is written. The reverse conversion rebuilds a plain
            // Exception from that text, so a custom exception type becomes Exception after a round
            // trip.
            xml.Error = request.Response.ErrorMessage;
            // GetAttributes is the only response here with data beyond controls and error. Its
            // attributes are reached through the hiding Response property, which returns
            // GetAttributesResponse.
            if (request is GetAttributesRequest)
                ((XmlGetAttributesResponse)xml).Attributes = ConvertAttributes(((GetAttributesRequest)request).Response.Attributes);
            return xml;
        }

        /// <summary>
        /// Throws InvalidOperationException when the object is not the XML form of the
        /// destination's request type.
        /// </summary>
        public void ConvertXmlObjectToRequest(object xmlObject, Request destination)
        {
            // A response object, or anything not derived from XmlObjectRequest, becomes null here
            // and is refused together with type mismatches. For example, an XmlModifyObjectRequest
            // ("ModifyObject") passed with a RenameObjectRequest ("RenameObject") throws.
            XmlObjectRequest xml = xmlObject as XmlObjectRequest;
            if (xml == null || xml.RequestType != destination.RequestType)
                throw new InvalidOperationException();
            destination.DN = xml.DN;
            // Controls, and below the attributes, are appended to the destination's collections,
            // so entries already present stay.
            ConvertXmlObjectsToControls(xml.Controls, destination.Controls);
            if (destination is CreateObjectRequest)
                RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(((XmlCreateObjectRequest)xml).Attributes, ((CreateObjectRequest)destination).Attributes);
            else if (destination is ModifyObjectRequest)
            {
                RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(((XmlModifyObjectRequest)xml).Attributes, ((ModifyObjectRequest)destination).Attributes);
                ((ModifyObjectRequest)destination).NewRdn = ((XmlModifyObjectRequest)xml).NewRdn;
            }
            else if (destination is MoveObjectRequest)
                ((MoveObjectRequest)destination).NewContainerDN = ((XmlMoveObjectRequest)xml).NewContainerDN;
            else if (destination is CopyObjectRequest)
            {
                RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(((XmlCopyObjectRequest)xml).Attributes, ((CopyObjectRequest)destination).Attributes);
                ((CopyObjectRequest)destination).SourceObjectDN = ((XmlCopyObjectRequest)xml).SourceObjectDN;
            }
            else if (destination is UnDeleteRequest)
                ((UnDeleteRequest)destination).LastKnownDN = ((XmlUnDeleteRequest)xml).LastKnownDN;
        }

        public void ConvertXmlObjectToResponse(object xmlObject, Request destination)
        {
            XmlObjectResponse xml = xmlObject as XmlObjectResponse;
            // The runtime type must exactly equal that of a freshly made response object for the
            // destination's type. XmlRenameObjectResponse and XmlModifyObjectResponse are separate
            // classes, so each is refused for the other's request.
            if (xml == null || xml.GetType() != GetEntry(destination.RequestType).Item3().GetType())
                throw new InvalidOperationException();
            ConvertXmlObjectsToControls(xml.Controls, destination.Response.Controls);
            // A null error text leaves Error null. Any other text, even an empty one, becomes a
            // new Exception with that message.
            destination.Response.Error = xml.Error == null ? null : new Exception(xml.Error);
            if (destination is GetAttributesRequest)
                RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(((XmlGetAttributesResponse)xml).Attributes, ((GetAttributesRequest)destination).Response.Attributes);
        }

        public IList<string> SupportedRequestTypes
        {
            // ToArray returns a copy, so callers cannot change the table; it holds eleven names.
            get { return _types.Keys.ToArray(); }
        }

        public IList<Type> SupportedXmlRequestTypes
        {
            // Creates one XML request and one XML response per entry to read their runtime types.
            // The 11 entries give 22 types, which Request.RegisterRequestTypeProvider registers
            // with the serializer.
            get { return _types.Values.SelectMany(e => new[] { e.Item2().GetType(), e.Item3().GetType() }).ToArray(); }
        }

        private static XmlArsAttribute[] ConvertAttributes(ArsAttributeCollection attributes)
        {
            // Returns null rather than an empty array, so no Attributes element is written. On
            // reading, a null array adds nothing.
            return attributes.Count == 0 ? null : RequestSerializationHelpers.ConvertArsAttributeCollectionToXmlObjectArray(attributes);
        }

        private static XmlArsControl[] ConvertControlsToXmlObjects(ArsControlCollection controls)
        {
            return controls.Count == 0 ? null : controls.Select(c => new XmlArsControl { Name = c.Name, Value = c.Value }).ToArray();
        }

        private static void ConvertXmlObjectsToControls(XmlArsControl[] xmlControls, ArsControlCollection destination)
        {
            // An absent Controls element deserializes to null and is treated as an empty list.
            foreach (XmlArsControl xmlControl in xmlControls ?? EmptyArray<XmlArsControl>.Instance)
                destination.Add(ArsControl.Create(xmlControl.Name, xmlControl.Value));
        }
    }
}
