namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Represents the filter options for querying task types.
/// </summary>
public enum TaskTypesFilterOption
{
    /// <summary>
    /// Query only specified task types.
    /// </summary>
    OnlyProvidedTaskTypes = 1,

    /// <summary>
    /// Query all others, except specified task types.
    /// </summary>
    ExceptProvidedTaskTypes = 2
}
