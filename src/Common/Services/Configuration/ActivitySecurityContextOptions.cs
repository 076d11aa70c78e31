using ActiveRoles.Common.Services.Configuration.Activities;


namespace ActiveRoles.Common.Services.Configuration
{
    /// <summary>
    /// InitiatorContext comes first so that it is the default value, 0.
    /// </summary>
    public enum ActivitySecurityContextOptions
    {
        /// <summary>
        /// The activity is executed as the identity that activated the operation that started
        /// execution of the workflow; this is the default option.
        /// </summary>
        InitiatorContext,

        /// <summary>
        /// The activity is executed as the service account.
        /// </summary>
        ServiceAccount
    }
}
