namespace ActiveRoles.Common.Services.Configuration
{
  /// <summary>
  /// Represents an NOT/AND condition.
  /// </summary>
  public class NotAndAdvancedCondition : AdvancedCondition
  {
  }
} // ActiveRoles.Common.Services.Configuration
