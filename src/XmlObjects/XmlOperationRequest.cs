using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    /// <summary>
    /// Holds the operation request.
    /// </summary>
    public class XmlOperationRequest
    {
        /// <summary>
        /// Request for modify object operation
        /// </summary>
        [XmlElement("ModifyRequest", typeof(XmlModifyObjectRequest)),
        XmlElement("RenameRequest", typeof(XmlRenameObjectRequest)),
        XmlElement("RunScheduledWorkflowRequest", typeof(XmlRunScheduledWorkflowRequest)),
        XmlElement("CreateRequest", typeof(XmlCreateObjectRequest)),
        XmlElement("DeleteRequest", typeof(XmlDeleteObjectRequest)),
        XmlElement("UnDeleteRequest", typeof(XmlUnDeleteRequest)),
        XmlElement("DeprovisionRequest", typeof(XmlDeprovisionRequest)),
        XmlElement("UndoDeprovisionRequest", typeof(XmlUndoDeprovisionRequest)),
        XmlElement("CopyRequest", typeof(XmlCopyObjectRequest)),
        XmlElement("MoveRequest", typeof(XmlMoveObjectRequest))]
        public object Request;
    }

    /// <summary>
    /// Holds the operation response.
    /// </summary>
    public class XmlOperationResponse
    {
        /// <summary>
        /// Modify object response
        /// </summary>
        [XmlElement("RunScheduledWorkflowResponse", typeof(XmlRunScheduledWorkflowResponse)),
        XmlElement("CreateResponse", typeof(XmlCreateObjectResponse)),
        XmlElement("DeleteResponse", typeof(XmlDeleteObjectResponse)),
        XmlElement("UnDeleteResponse", typeof(XmlUnDeleteResponse)),
        XmlElement("DeprovisionResponse", typeof(XmlDeprovisionResponse)),
        XmlElement("UndoDeprovisionResponse", typeof(XmlUndoDeprovisionResponse)),
        XmlElement("ModifyResponse", typeof(XmlModifyObjectResponse)),
        XmlElement("MoveResponse", typeof(XmlMoveObjectResponse)),
        XmlElement("RenameResponse", typeof(XmlRenameObjectResponse)),
		XmlElement("CopyResponse", typeof(XmlCopyObjectResponse))]
        public object Response;
    }
}
