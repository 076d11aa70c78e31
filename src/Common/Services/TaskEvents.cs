namespace ActiveRoles.Common.Services
{
    /// <summary>
    /// Defines event names of approval tasks.
    /// </summary>
    public static class TaskEvents
    {
        /// <summary>
        /// An approval task has been created.
        /// </summary>
        public const string TaskCreated = "TaskCreated";

        /// <summary>
        /// An approval task has been completed.
        /// </summary>
        public const string TaskCompleted = "TaskCompleted";

        /// <summary>
        /// An approval task has been approved.
        /// </summary>
        public const string TaskApproved = "TaskApproved";

        /// <summary>
        /// An approval task has been rejected.
        /// </summary>
        public const string TaskRejected = "TaskRejected";

        /// <summary>
        /// An approval task has been reassigned.
        /// </summary>
        public const string TaskReassigned = "TaskReassigned";

        /// <summary>
        /// An approval task has been escalated to level 1.
        /// </summary>
        public const string TaskEscalatedToLevel1 = "TaskEscalatedToLevel1";

        /// <summary>
        /// An approval task has been escalated to level 2.
        /// </summary>
        public const string TaskEscalatedToLevel2 = "TaskEscalatedToLevel2";

        /// <summary>
        /// An approval task has been escalated to level 3.
        /// </summary>
        public const string TaskEscalatedToLevel3 = "TaskEscalatedToLevel3";

        /// <summary>
        /// An approval task has been escalated to level 4.
        /// </summary>
        public const string TaskEscalatedToLevel4 = "TaskEscalatedToLevel4";

        /// <summary>
        /// An approval task has been escalated to level 5.
        /// </summary>
        public const string TaskEscalatedToLevel5 = "TaskEscalatedToLevel5";

        /// <summary>
        /// An approval task has been escalated to level 6.
        /// </summary>
        public const string TaskEscalatedToLevel6 = "TaskEscalatedToLevel6";

        /// <summary>
        /// An approval task has been escalated to level 7.
        /// </summary>
        public const string TaskEscalatedToLevel7 = "TaskEscalatedToLevel7";

        /// <summary>
        /// An approval task has been escalated to level 8.
        /// </summary>
        public const string TaskEscalatedToLevel8 = "TaskEscalatedToLevel8";

        /// <summary>
        /// An approval task has been escalated to level 9.
        /// </summary>
        public const string TaskEscalatedToLevel9 = "TaskEscalatedToLevel9";

        /// <summary>
        /// An approval task has been escalated to level 10.
        /// </summary>
        public const string TaskEscalatedToLevel10 = "TaskEscalatedToLevel10";

        /// <summary>
        /// Maps an escalation level number to its event name. Only levels 1 through 10 have events;
        /// any other number, including zero or a negative value, yields null, so callers must check
        /// the result before raising an event.
        /// </summary>
        public static string GetEscalationEvent(int levelNumber)
        {
            // Each case returns the matching constant, so the event name text is defined in one
            // place only; renaming a constant changes what this method returns.
            switch (levelNumber)
            {
                case 1:
                    return TaskEvents.TaskEscalatedToLevel1;
                case 2:
                    return TaskEvents.TaskEscalatedToLevel2;
                case 3:
                    return TaskEvents.TaskEscalatedToLevel3;
                case 4:
                    return TaskEvents.TaskEscalatedToLevel4;
                case 5:
                    return TaskEvents.TaskEscalatedToLevel5;
                case 6:
                    return TaskEvents.TaskEscalatedToLevel6;
                case 7:
                    return TaskEvents.TaskEscalatedToLevel7;
                case 8:
                    return TaskEvents.TaskEscalatedToLevel8;
                case 9:
                    return TaskEvents.TaskEscalatedToLevel9;
                case 10:
                    return TaskEvents.TaskEscalatedToLevel10;
                // Levels above 10 are not clamped to the last level; they return null like any
                // other unknown number.
                default:
                    return null;
            }
        }
    }
}
