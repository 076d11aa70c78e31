namespace ActiveRoles.Common.Services.Configuration
{
    /// <summary>
    /// The operator of a property or token condition; its names are the stored operator values.
    /// </summary>
    public enum PropertyConditionOperator
    {
        Equals,
        DoesNotEqual,
        Like,
        NotLike,
        AtLeast,
        AtMost
    }
}
