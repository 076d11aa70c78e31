using System.Xml.Serialization;
using ActiveRoles.Requests;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
    /// <summary>
    /// Search results for tasks, with the related operations that the request asked for.
    /// </summary>
    public class WorkflowTaskSearchResponse : WorkflowObjectSearchResponse
    {
        private readonly TaskCollection _tasks = new TaskCollection();
        private readonly OperationCollection _operations = new OperationCollection();

        internal WorkflowTaskSearchResponse()
        {
        }

        public override string RequestType
        {
            get { return "WorkflowTaskSearch"; }
        }

        public override ArsControlCollection Controls
        {
            get { return EmptyArsControlCollection.Instance; }
        }

        public TaskCollection Tasks
        {
            get { return _tasks; }
        }

        public OperationCollection RelatedOperations
        {
            get { return _operations; }
        }

        /// <summary>
        /// Links items in the <see cref="RelatedOperations"/> collection
        /// to their respective tasks in the <see cref="Tasks"/> collection.
        /// </summary>
        /// <remarks>
        /// For each operation in the <see cref="RelatedOperations"/> collection
        /// whose guid matches the operation guid references by a task
        /// in the <see cref="Tasks"/> collection, the operation item's
        /// <see cref="Operation.Tasks"/> collection is populated with the
        /// task items that are related to it, and each task item in the
        /// collection gets its <see cref="Task.Operation"/> property set
        /// to the respective operation object.
        /// </remarks>
        public void BuildOperationTaskLinks()
        {
            // Uses the same linking as the operation search. Tasks whose operation is not returned
            // get a null Operation.
            OperationSearchResponse.InternalBuildLinks(_operations, _tasks);
        }
    }
}
