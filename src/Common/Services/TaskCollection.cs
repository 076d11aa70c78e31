/*
 * A collection of tasks backed by a List, adding an in-place sort by IntegerID and a lookup by
 * Guid.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ActiveRoles.Common.Services
{
    public class TaskCollection : Collection<Task>
    {
        /// <summary>
        /// Passing a List makes Items a List of Task, which SortByID casts to and sorts in place.
        /// </summary>
        public TaskCollection()
            : base(new List<Task>())
        {
        }

        /// <summary>
        /// Orders tasks by ascending IntegerID; List.Sort is not stable, so tasks with equal IDs
        /// may change their relative order.
        /// </summary>
        static readonly Comparison<Task> comparison =
            delegate(Task t1, Task t2) { return t1.IntegerID.CompareTo(t2.IntegerID); };

        public void SortByID()
        {
            ((List<Task>)this.Items).Sort(comparison);
        }

        /// <summary>
        /// A linear search that returns the first task with the given Guid, or null when none
        /// matches.
        /// </summary>
        public Task GetTaskByGuid(Guid guid)
        {
            foreach (Task t in this.Items)
            {
                if (t.Guid.Equals(guid))
                    return t;
            }
            return null;
        }
    }
}
