/*
 * Exposes five fixed GUIDs as public static fields, one for each named kind of cleanup task, so
 * callers can compare a task's identifier against them.
 */
using System;

namespace ActiveRoles.Common.Services
{
    public static class CleanupTaskID
    {
        public static Guid Default = new Guid( "02DD3A73-287A-45ee-8CC3-A4970A86B8DE" );
        public static Guid Deprovision = new Guid( "1C20CF86-6149-4bca-AE53-E7D897E9C4EA" );
        public static Guid UndoDeprovision = new Guid( "43DC9115-FE34-4aa6-B6B7-9974B017D4AD" );
        public static Guid AttestationReview = new Guid( "2A2A29CD-D567-4332-800E-CFF4E6F94888" );
        public static Guid ScheduledWorkflowRun = new Guid( "6F9E681A-2E5E-472E-965E-D47E1023515A" );
    }
}
