/*
 * Defines the request class for each directory operation and the responses they own. Each
 * constructor passes a fixed type name to DirectoryRequest, which creates a DirectoryResponse
 * under that same name, so a request and its response find the same provider when converted.
 * Constructors are internal, so code outside the assembly obtains instances through Request.Create
 * or GetAttributesRequest.Create.
 */
namespace ActiveRoles.Requests
{
    /// <summary>
    /// The response of a directory request: its controls and its error.
    /// </summary>
    public class DirectoryResponse : Response
    {
        /// <summary>
        /// Kept so that RequestType, through which the response's conversions look up their
        /// provider, names the request's type.
        /// </summary>
        private readonly string _requestType;

        internal DirectoryResponse(string requestType)
        {
            _requestType = requestType;
        }

        public override string RequestType
        {
            get { return _requestType; }
        }
    }

    /// <summary>
    /// A request on one directory object, named by its DN.
    /// </summary>
    public abstract class DirectoryRequest : Request
    {
        private readonly Response _response;

        internal DirectoryRequest(string requestType)
            : this(requestType, new DirectoryResponse(requestType))
        {
        }

        /// <summary>
        /// The response is fixed at construction and never replaced. A subclass that needs a richer
        /// response, as GetAttributesRequest does, passes it here.
        /// </summary>
        internal DirectoryRequest(string requestType, Response response)
            : base(requestType)
        {
            _response = response;
        }

        protected override Response GetResponse()
        {
            return _response;
        }
    }

    public class CreateObjectRequest : DirectoryRequest
    {
        /// <summary>
        /// Has no setter; conversion from XML adds into this collection in place.
        /// </summary>
        private readonly ArsAttributeCollection _attributes = new SimpleArsAttributeCollection();

        internal CreateObjectRequest() : base("CreateObject") { }

        public ArsAttributeCollection Attributes
        {
            get { return _attributes; }
        }
    }

    public class ModifyObjectRequest : DirectoryRequest
    {
        private readonly ArsAttributeCollection _attributes = new SimpleArsAttributeCollection();

        internal ModifyObjectRequest() : this("ModifyObject") { }

        /// <summary>
        /// Lets RenameObjectRequest reuse Attributes and NewRdn under its own type name, and that
        /// name selects its own XML classes.
        /// </summary>
        internal ModifyObjectRequest(string requestType) : base(requestType) { }

        public ArsAttributeCollection Attributes
        {
            get { return _attributes; }
        }

        /// <summary>
        /// The new RDN of a renamed object, as "CN=New name"; null when the name stays.
        /// </summary>
        public string NewRdn { get; set; }
    }

    public class RenameObjectRequest : ModifyObjectRequest
    {
        internal RenameObjectRequest() : base("RenameObject") { }
    }

    public class MoveObjectRequest : DirectoryRequest
    {
        internal MoveObjectRequest() : base("MoveObject") { }

        public string NewContainerDN { get; set; }
    }

    public class CopyObjectRequest : DirectoryRequest
    {
        private readonly ArsAttributeCollection _attributes = new SimpleArsAttributeCollection();

        internal CopyObjectRequest() : base("CopyObject") { }

        public ArsAttributeCollection Attributes
        {
            get { return _attributes; }
        }

        public string SourceObjectDN { get; set; }
    }

    public class DeleteObjectRequest : DirectoryRequest
    {
        internal DeleteObjectRequest() : base("DeleteObject") { }
    }

    public class UnDeleteRequest : DirectoryRequest
    {
        internal UnDeleteRequest() : base("UnDeleteObject") { }

        public string LastKnownDN { get; set; }
    }

    public class DeprovisionRequest : DirectoryRequest
    {
        internal DeprovisionRequest() : base("Deprovision") { }
    }

    public class UndoDeprovisionRequest : DirectoryRequest
    {
        internal UndoDeprovisionRequest() : base("UndoDeprovision") { }
    }

    public class RunScheduledWorkflowRequest : DirectoryRequest
    {
        internal RunScheduledWorkflowRequest() : base("RunScheduledWorkflow") { }
    }

    /// <summary>
    /// Reads the attributes of an object; they come back in the response.
    /// </summary>
    public class GetAttributesRequest : DirectoryRequest
    {
        /// <summary>
        /// Supplying a GetAttributesResponse here is what keeps the cast in the Response property
        /// below valid.
        /// </summary>
        internal GetAttributesRequest() : base("GetAttributes", new GetAttributesResponse()) { }

        public static GetAttributesRequest Create()
        {
            // Goes through the registered provider, so this throws NotSupportedException until a
            // provider for "GetAttributes" is registered. With DefaultRequestTypeProvider the
            // factory makes a GetAttributesRequest, so the cast holds.
            return (GetAttributesRequest)Create("GetAttributes");
        }

        /// <summary>
        /// Hides the base property to give the typed response; both return the same object.
        /// </summary>
        public new GetAttributesResponse Response
        {
            get { return (GetAttributesResponse)GetResponse(); }
        }
    }

    public class GetAttributesResponse : DirectoryResponse
    {
        /// <summary>
        /// Filled by the provider from the attributes of the XML response.
        /// </summary>
        private readonly ArsAttributeCollection _attributes = new SimpleArsAttributeCollection();

        internal GetAttributesResponse() : base("GetAttributes") { }

        public ArsAttributeCollection Attributes
        {
            get { return _attributes; }
        }
    }
}
