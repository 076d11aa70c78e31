/*
 * Declares the XML shapes of directory requests and responses for XmlSerializer. Each request type
 * and each response has its own root element, all in one namespace, with the DN, controls and
 * type-specific fields as XML attributes and child elements. Request classes name their request
 * type through a get-only property, which XmlSerializer does not write, so the type is carried by
 * the root element's class. Response classes add only their root name, except the GetAttributes
 * response, which also carries attributes.
 */
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    /// <summary>
    /// A request or response control in XML.
    /// </summary>
    public class XmlArsControl
    {
        /// <summary>
        /// Written as the control element's name attribute, with the value as its text content.
        /// </summary>
        [XmlAttribute("name")]
        public string Name;

        [XmlText]
        public string Value;
    }

    /// <summary>
    /// What every directory request writes: the object's DN and the request's controls.
    /// </summary>
    public abstract class XmlObjectRequest : IXmlObjectRequestType
    {
        /// <summary>
        /// Written as an attribute of the root element.
        /// </summary>
        [XmlAttribute("dn")]
        public string DN;

        /// <summary>
        /// A null array writes no Controls element, which is why the provider turns an empty
        /// collection into null.
        /// </summary>
        [XmlArray("Controls")]
        [XmlArrayItem("Control")]
        public XmlArsControl[] Controls;

        /// <summary>
        /// Get-only, so it is not serialized. It must equal the provider's table key and the
        /// RequestType of the matching Request subclass.
        /// </summary>
        public abstract string RequestType { get; }
    }

    /// <summary>
    /// What every directory response writes: its controls and the error message, if any.
    /// </summary>
    public class XmlObjectResponse
    {
        [XmlArray("Controls")]
        [XmlArrayItem("Control")]
        public XmlArsControl[] Controls;

        /// <summary>
        /// Omitted when null, and the provider reads that back as no error.
        /// </summary>
        [XmlElement("Error")]
        public string Error;
    }

    /// <summary>
    /// The root element name differs from the request type name: "CreateRequest" against
    /// "CreateObject".
    /// </summary>
    [XmlRoot("CreateRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlCreateObjectRequest : XmlObjectRequest
    {
        public override string RequestType
        {
            get { return "CreateObject"; }
        }

        [XmlArray("Attributes")]
        [XmlArrayItem("Attribute")]
        public XmlArsAttribute[] Attributes;
    }

    [XmlRoot("ModifyRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlModifyObjectRequest : XmlObjectRequest
    {
        public override string RequestType
        {
            get { return "ModifyObject"; }
        }

        [XmlArray("Attributes")]
        [XmlArrayItem("Attribute")]
        public XmlArsAttribute[] Attributes;

        /// <summary>
        /// Null writes no newRdn attribute, which reads back as a null NewRdn.
        /// </summary>
        [XmlAttribute("newRdn")]
        public string NewRdn;
    }

    /// <summary>
    /// Inherits Attributes and NewRdn from the modify form, so only the root name and RequestType
    /// differ. ConvertXmlObjectToRequest uses that RequestType to refuse modify XML for a rename
    /// request.
    /// </summary>
    [XmlRoot("RenameRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlRenameObjectRequest : XmlModifyObjectRequest
    {
        public override string RequestType
        {
            get { return "RenameObject"; }
        }
    }

    [XmlRoot("MoveRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlMoveObjectRequest : XmlObjectRequest
    {
        public override string RequestType
        {
            get { return "MoveObject"; }
        }

        [XmlAttribute("newContainerDN")]
        public string NewContainerDN;
    }

    [XmlRoot("CopyRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlCopyObjectRequest : XmlObjectRequest
    {
        public override string RequestType
        {
            get { return "CopyObject"; }
        }

        [XmlArray("Attributes")]
        [XmlArrayItem("Attribute")]
        public XmlArsAttribute[] Attributes;

        [XmlAttribute("sourceObjectDN")]
        public string SourceObjectDN;
    }

    [XmlRoot("DeleteRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlDeleteObjectRequest : XmlObjectRequest
    {
        public override string RequestType
        {
            get { return "DeleteObject"; }
        }
    }

    [XmlRoot("UnDeleteRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlUnDeleteRequest : XmlObjectRequest
    {
        public override string RequestType
        {
            // Must stay "UnDeleteObject" to match UnDeleteRequest and the provider's key.
            get { return "UnDeleteObject"; }
        }

        [XmlAttribute("lastKnownDN")]
        public string LastKnownDN;
    }

    [XmlRoot("DeprovisionRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlDeprovisionRequest : XmlObjectRequest
    {
        public override string RequestType
        {
            get { return "Deprovision"; }
        }
    }

    [XmlRoot("UndoDeprovisionRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlUndoDeprovisionRequest : XmlObjectRequest
    {
        public override string RequestType
        {
            get { return "UndoDeprovision"; }
        }
    }

    [XmlRoot("RunScheduledWorkflowRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlRunScheduledWorkflowRequest : XmlObjectRequest
    {
        public override string RequestType
        {
            get { return "RunScheduledWorkflow"; }
        }
    }

    /// <summary>
    /// Carries only the DN and controls; the attributes that are read come back in the response.
    /// </summary>
    [XmlRoot("GetAttributesRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlGetAttributesRequest : XmlObjectRequest
    {
        public override string RequestType
        {
            get { return "GetAttributes"; }
        }
    }

    /// <summary>
    /// Response classes with no members still give each type its own root element and runtime type,
    /// which ConvertXmlObjectToResponse compares exactly.
    /// </summary>
    [XmlRoot("CreateResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlCreateObjectResponse : XmlObjectResponse
    {
    }

    [XmlRoot("ModifyResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlModifyObjectResponse : XmlObjectResponse
    {
    }

    /// <summary>
    /// Does not derive from the modify response, so the two are not interchangeable.
    /// </summary>
    [XmlRoot("RenameResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlRenameObjectResponse : XmlObjectResponse
    {
    }

    [XmlRoot("MoveResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlMoveObjectResponse : XmlObjectResponse
    {
    }

    [XmlRoot("CopyResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlCopyObjectResponse : XmlObjectResponse
    {
    }

    [XmlRoot("DeleteResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlDeleteObjectResponse : XmlObjectResponse
    {
    }

    [XmlRoot("UnDeleteResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlUnDeleteResponse : XmlObjectResponse
    {
    }

    [XmlRoot("DeprovisionResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlDeprovisionResponse : XmlObjectResponse
    {
    }

    [XmlRoot("UndoDeprovisionResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlUndoDeprovisionResponse : XmlObjectResponse
    {
    }

    [XmlRoot("RunScheduledWorkflowResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlRunScheduledWorkflowResponse : XmlObjectResponse
    {
    }

    [XmlRoot("GetAttributesResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlGetAttributesResponse : XmlObjectResponse
    {
        /// <summary>
        /// Written in the same form as request attributes, and read back by the same helper.
        /// </summary>
        [XmlArray("Attributes")]
        [XmlArrayItem("Attribute")]
        public XmlArsAttribute[] Attributes;
    }
}
