/*
 * Record of a background worker requisition for adding products to a deprecation stock draft,
 * holding its state, optional error text, requester and timestamps. The product ids are held as
 * one serialized string.
 */
using Qualara.Core.Contract.WorkQueues;
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// nameof and the doubled braces produce the literal display string
/// "AddProductsToDeprecationDraftWorkerRequisition Id={Id}", which the debugger fills in, for
/// example as Id=42.
/// </summary>
[DebuggerDisplay($"{nameof(AddProductsToDeprecationDraftWorkerRequisition)} Id={{Id}}")]
public class AddProductsToDeprecationDraftWorkerRequisition
{
    public DateTimeOffset AvailableOnDate { get; set; }
    public DateTimeOffset CreatedAt { get; set; }
    public string? Error { get; set; }
    public int Id { get; set; }
    public int RequestedByUserId { get; set; }
    /// <summary>
    /// Both strings start as null because of the null-forgiving initializers, despite their
    /// non-nullable types.
    /// </summary>
    public string RequestedByUserName { get; set; } = null!;
    public string SerializedProductIds { get; set; } = null!;
    public BackgroundWorkerRequisitionState State { get; set; }
    public int StockDraftId { get; set; }
    public DateTimeOffset UpdatedAt { get; set; }
}
