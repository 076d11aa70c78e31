namespace ActiveRoles.Common.Services
{
    /// <summary>Defines possible values of the <b>OnDemand</b> element
    /// of an escalation level.</summary>
    public class OnDemandEscalationEnum
    {
        /// <summary>On-demand escalation permitted.</summary>
        public const string Allowed = "Allowed";

        /// <summary>On-demand escalation not permitted.</summary>
        public const string Disallowed = "Disallowed";
    }
}
