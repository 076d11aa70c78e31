/*
 * Lists what an approval button can do: complete, reject, delegate or escalate.
 */
using System;


namespace ActiveRoles.Common.Services.Configuration
{
    public enum ApprovalButtonActions
    {
        Complete,
        Reject,
        Delegate,
        Escalate
    }
}
