namespace Qualara.Core.Contract.WorkQueues;

/// <summary>
/// State of a requisition queued for a background worker.
/// </summary>
public enum BackgroundWorkerRequisitionState
{
    Active,
    Running,
    Completed,
    Failed
}
