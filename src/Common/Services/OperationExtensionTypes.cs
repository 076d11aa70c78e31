/*
 * Holds four operation extension type names as public static string fields. Each value matches its
 * field name.
 */
namespace ActiveRoles.Common.Services
{
    public class OperationExtensionTypes
    {
        public OperationExtensionTypes() { }
        public static string Deprovision = "Deprovision";
        public static string UndoDeprovision = "UndoDeprovision";
        public static string ExecutionReport = "ExecutionReport";
        public static string ExecutionReportEx = "ExecutionReportEx";
    }
}
