namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>Product-supplied rules recognised by the order editor, matched by <see cref="Id"/>.
/// Knows whether the rule requires a task type, whether it requires an assignee, and which products are added
/// to the order.</summary>
public sealed record ProductRuleInfo(
    int Id,
    string Name,
    bool RequiresTaskType,
    bool RequiresAssignee,
    IReadOnlyList<int> ProductsToAdd,
    bool MakesAssigneeOperator = false);
