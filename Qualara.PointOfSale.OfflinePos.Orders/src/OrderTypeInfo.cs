namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>One kind of order as the editor knows it — the form it offers (<see cref="Fields"/>) plus the
/// defaults it starts from (the action, the report, the task type). The editor selects the kind by
/// <see cref="Id"/>.</summary>
public sealed record OrderTypeInfo(
    int Id,
    string Name,
    int? DefaultActionCodeId,
    int? DefaultReportId,
    IReadOnlyList<OrderFieldInfo> Fields,
    int? DefaultTaskTypeId = null,
    bool PreventManualDiscounts = false,
    bool IsTaskTypeRequired = false,
    // The order type's allowed task type ids; null or empty allows every type.
    IReadOnlyList<int>? AllowedTaskTypeIds = null,
    bool SupportsCollect = false)
{
    /// <summary>Whether this order type allows <paramref name="taskTypeId"/> — its allowed list
    /// when one's present (no list, or an empty one → every type).</summary>
    public bool AllowsTaskType(int taskTypeId) =>
        AllowedTaskTypeIds is not { Count: > 0 } allowed || allowed.Contains(taskTypeId);
}
