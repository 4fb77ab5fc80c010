using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Deletes plans referenced by unique handles. This doesn't cancel subscriptions under it, so
/// plans need to be removed at a late stage when possible or check for foreign keys first.
/// </summary>
/// <remarks>
/// Handled in <see cref="DeleteBillwerkPlansIfEmptyCommandHandler"/>
/// </remarks>
public class DeleteBillwerkPlansIfEmptyCommand : ICommand
{
    /// <summary>
    /// <see cref="BillwerkPlan.Handle"/>
    /// </summary>
    public required IReadOnlyList<string> PlanHandles { get; set; }
}

/// <summary>
/// Contains info about plans deletion
/// </summary>
public class DeleteBillwerkPlansIfEmptyResult
{
    /// <summary>
    /// How many requested plans were deleted
    /// </summary>
    public int DeletedCount { get; set; }

    /// <summary>
    /// <see cref="DeleteBillwerkPlansIfEmptyCommand.PlanHandles"/> are checked that they exist, and
    /// non-existing plans are returned here
    /// </summary>
    public IReadOnlyList<string> NotExistingPlanHandles { get; set; } = null!;
}
