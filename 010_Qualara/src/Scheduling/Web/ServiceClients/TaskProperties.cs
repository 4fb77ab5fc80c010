namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Describe which of the task properties were requested to be loaded.
/// </summary>
[Flags]
public enum TaskProperties
{
    /// <summary>
    /// Basic task properties.
    /// </summary>
    Basic = 1,

    /// <summary>
    /// Dynamic eav fields.
    /// </summary>
    EavFields = 2,

    /// <summary>
    /// All task properties.
    /// </summary>
    All = Basic | EavFields
}
