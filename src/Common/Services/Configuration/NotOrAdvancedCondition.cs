namespace ActiveRoles.Common.Services.Configuration
{
    /// <summary>
    /// A logical NOT(OR) operation on specified conditions.
    /// </summary>
    public class NotOrAdvancedCondition : AdvancedCondition
    {
    }
}
