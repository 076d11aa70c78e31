using System.Xml.Serialization;

using ActiveRoles.Requests;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
    /// <summary>Represents a record that stores the type and individual settings of
    /// an operation action that has been executed, such as creating or deleting a
    /// directory object, modifying directory objects, moving a directory object and
    /// so forth.</summary>
    /// <remarks>The purpose of this class is to support tracking of information related to
    /// the execution of operations defined in the configuration.
    /// <para>Since this class stores the type and individual settings of an operation action
    /// that has been executed, the data behind this class is limited to the information that
    /// can be reported about a given operation action. Use the <see cref="Response"/>
    /// property to get detailed information about the action execution result.</para></remarks>
    public class OperationActionRecord
    {
        #region Public properties

        /// <summary>Gets or sets identity details of the initiator of the action.</summary>
        /// <value>An <see cref="InitiatorInformation"/> object containing identity details of the
        /// initiator of the operation action, or null if the initiator is not known.
        /// </value>
        public InitiatorInformation Initiator
        {
            get { return _initiator; }
            set { _initiator = value; }
        }

        /// <summary>Gets or sets details of the request submitted to represent the operation action
        /// that was executed.</summary>
        /// <value>An <b>ExecuteOperationActionRequest</b> object that contains details of the
        /// submitted request.</value>
        public ExecuteOperationActionRequest Request
        {
            get { return _request; }
            set { _request = value; }
        }

        /// <summary>Gets details of the response to the request to execute
        /// the operation action that this record contains information about.</summary>
        /// <value>An <b>ExecuteOperationActionResponse</b> object that contains details of
        /// the response, or null if there is no request.</value>
        public ExecuteOperationActionResponse Response
        {
            get { return _request != null ? _request.Response : null; }
        }

        #endregion Public properties

        #region Conversion to/from XML

        /// <summary>Serializes this <b>OperationActionRecord</b> to a <b>XmlOperationActionRecord</b>.</summary>
        /// <returns>An <b>XmlOperationActionRecord</b> that contains the data that was being held by
        /// this <b>OperationActionRecord</b> object.</returns>
        public XmlOperationActionRecord ToXmlObject()
        {
            var result = new XmlOperationActionRecord();

            // The initiator is stored as the same object, with no conversion.
            result.Initiator = _initiator;

            if (_request != null)
            {
                // Response is used without a null check, so a request with no response throws
                // here.
                result.Request = (XmlExecuteOperationActionRequest)_request.ToXmlObject();
                result.Response = (XmlExecuteOperationActionResponse)_request.Response.ToXmlObject(_request);
            }

            return result;
        }

        /// <summary>Creates an <b>OperationActionRecord</b> instance from its XML representation.</summary>
        /// <param name="xml">A string containing the XML <b>OperationActionRecord</b> definition
        /// based on which to create the <b>OperationActionRecord</b> instance.</param>
        /// <returns>An <b>OperationActionRecord</b> instance that is created based on the XML
        /// representation.</returns>
        public static OperationActionRecord FromXml(string xml)
        {
            // The root type is passed in explicitly, so XML with a different root element fails to
            // deserialize.
            return FromXmlObject((XmlOperationActionRecord)ActiveRoles.Requests.Request.XmlSerializer.Deserialize(
                typeof(XmlOperationActionRecord), xml));
        }

        /// <summary>Serializes this <b>OperationActionRecord</b> to XML.</summary>
        /// <returns>A string containing the XML representation of this <b>OperationActionRecord</b>.
        /// </returns>
        public string ToXml()
        {
            return ActiveRoles.Requests.Request.XmlSerializer.Serialize(ToXmlObject());
        }

        /// <summary>Creates an <b>OperationActionRecord</b> instance based on a given
        /// <b>XmlOperationActionRecord</b> object.</summary>
        /// <param name="source">The <b>XmlOperationActionRecord</b> object based on which to create the
        /// <b>OperationActionRecord</b> instance.</param>
        /// <returns>An <b>OperationActionRecord</b> instance that is created based on the
        ///  <b>XmlOperationActionRecord</b> object.</returns>
        public static OperationActionRecord FromXmlObject(XmlOperationActionRecord source)
        {
            // A null source throws a NullReferenceException on the next line, not an
            // ArgumentNullException.
            var result = new OperationActionRecord();

            result._initiator = source.Initiator;
            if (source.Request != null)
            {
                // The request must deserialize into ExecuteOperationActionRequest, otherwise the
                // cast throws.
                result._request = (ExecuteOperationActionRequest)ActiveRoles.Requests.Request.FromXmlObject(source.Request);
                // The response is rebuilt on the Response object that the request already holds,
                // with the request passed in as context, so the request has to be restored first.
                result._request.Response.InitFromXmlObject(result._request, source.Response);
            }

            return result;
        }

        #endregion Conversion to/from XML

        #region Private data members

        private ExecuteOperationActionRequest _request;
        private InitiatorInformation _initiator;

        #endregion Private data members
    }
}
