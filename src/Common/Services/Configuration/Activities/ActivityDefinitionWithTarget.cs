/*
 * Declares an include-or-exclude choice and an interface for activities exposing a settable
 * target-entity definition.
 */
namespace ActiveRoles.Common.Services.Configuration.Activities
{
    public enum ControlAction
    {
        Include,
        Exclude
    }

    public interface IActivityDefinitionWithTarget
    {
        CRUDEntityDefinition ActivityTarget
        {
            get;
            set;
        }
    }
}
