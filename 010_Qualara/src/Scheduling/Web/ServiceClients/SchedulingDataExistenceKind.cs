namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Scheduling data existence kind.
/// </summary>
public enum SchedulingDataExistenceKind
{
    /// <summary>
    /// The task worklog. 
    /// </summary>
    TaskWorklog = 1,
    
    /// <summary>
    /// The task.
    /// </summary>
    Task = 2
}
