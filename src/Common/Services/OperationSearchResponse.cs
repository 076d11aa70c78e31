using System;
using System.Xml.Serialization;
using ActiveRoles.Requests;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
    public class OperationSearchResponse : WorkflowObjectSearchResponse
    {
        private readonly OperationCollection _operations = new OperationCollection();
        private readonly TaskCollection _tasks = new TaskCollection();

        internal OperationSearchResponse()
        {
        }

        public override string RequestType
        {
            get { return "OperationSearch"; }
        }

        public override ArsControlCollection Controls
        {
            get { return EmptyArsControlCollection.Instance; }
        }

        public OperationCollection Operations
        {
            get { return _operations; }
        }

        public TaskCollection RelatedTasks
        {
            get { return _tasks; }
        }

        /// <summary>
        /// Links items in the <see cref="RelatedTasks"/> collection
        /// to their respective operations in the <see cref="Operations"/> collection.
        /// </summary>
        /// <remarks>
        /// For each task in the <see cref="RelatedTasks"/> collection
        /// whose operation's guid matches the guid of an operation
        /// in the <see cref="Operations"/> collection, the task item's
        /// <see cref="Task.Operation"/> property is set to the respective
        /// operation object, and the operation item's <see cref="Operation.Tasks"/>
        /// collection is populated with the task items that are related to it.
        /// </remarks>
        public void BuildOperationTaskLinks()
        {
            InternalBuildLinks(_operations, _tasks);
        }

        
        /// <summary>
        /// Links items in the operation and task collections.
        /// </summary>
        /// <remarks>
        /// For each task in the task collection
        /// whose operation's guid matches the guid of an operation
        /// in the operation collection, the task item's
        /// <see cref="Task.Operation"/> property is set to the respective
        /// operation object, and the operation item's <see cref="Operation.Tasks"/>
        /// collection is populated with the task items that are related to it.
        /// </remarks>
        internal static void InternalBuildLinks(OperationCollection operations, TaskCollection tasks)
        {
            // Works on a copy, so the sort below reorders only this array and not the caller's
            // collection.
            Operation[] array = new Operation[operations.Count];
            operations.CopyTo(array, 0);

            Guid[] guids = new Guid[array.Length];

            for (int i = 0; i < array.Length; i++)
            {
                Operation op = array[i];
                // Existing links are cleared first, so running this twice does not add duplicate
                // tasks.
                op.Tasks.Clear();
                guids[i] = op.Guid;
            }

            // With no tasks, each operation is left with an empty Tasks list and no sorting is
            // needed.
            if (tasks.Count == 0)
                return;

            // Sorts the operations by guid in step with the guid array, so that a binary search
            // index points to the matching operation. If two operations share a guid, which one
            // receives the task is not fixed.
            Array.Sort(guids, array);

            foreach (Task task in tasks)
            {
                int index = Array.BinarySearch<Guid>(guids, task.OperationGuid);
                if (index < 0)
                {
                    // A task whose operation is not in the set loses any earlier link.
                    task.Operation = null;
                }
                else
                {
                    task.Operation = array[index];
                    task.Operation.Tasks.Add(task);
                }
            }

            foreach (Operation o in array)
            {
                // Tasks were added in input order, so each list is sorted by ID at the end.
                o.Tasks.SortByID();
            }
        }
    }
}
