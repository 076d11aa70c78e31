using System;

namespace ActiveRoles.Common.Services
{
    /// <summary>
    /// Holds the operation ID, type and initiator of a parent request, as given to the constructor.
    /// </summary>
    public class ParentRequestInformation
    {
        public string OperationID { get; set; }
        public string OperationType { get; set; }
        public InitiatorInformation Initiator { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="ParentRequestInformation"/> class.
        /// </summary>
        /// <param name="operationID">The operation ID.</param>
        /// <param name="operationType">Type of the operation.</param>
        /// <param name="initiator">The initiator.</param>
        public ParentRequestInformation(string operationID, string operationType, InitiatorInformation initiator)
        {
            // Values are stored as given, with no null checks.
            OperationID = operationID;
            OperationType = operationType;
            Initiator = initiator;
        }
    }
}
