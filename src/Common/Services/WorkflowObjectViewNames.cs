/*
 * Names the workflow object views, such as pending and completed tasks, change history and run
 * history, each as a string equal to its field name.
 */
namespace ActiveRoles.Common.Services
{
    public static class WorkflowObjectViewNames
    {
        public static string CompletedTasks = "CompletedTasks";
        public static string MyOperations = "MyOperations";
        public static string PendingTasks = "PendingTasks";
        public static string ChangeHistory = "ChangeHistory";
        public static string UserActivity = "UserActivity";
        public static string RunHistory = "RunHistory";
    }
}
