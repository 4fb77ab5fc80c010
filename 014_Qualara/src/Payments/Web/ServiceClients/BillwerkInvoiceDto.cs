/*
 * Holds invoice fields as read from Billwerk, such as timestamps, settlement and failure flags,
 * and nested BillwerkInvoiceOrderLineDto order lines.
 */
namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Contains invoice data retrieved from Billwerk service
/// </summary>
public class BillwerkInvoiceDto
{
    public int Amount { get; set; }
    public DateTimeOffset? Authorized { get; set; }
    public DateTimeOffset? Cancelled { get; set; }
    public DateTimeOffset Created { get; set; }
    public string? Customer { get; set; }
    public DateTimeOffset Due { get; set; }
    public DateTimeOffset? Failed { get; set; }
    /// <summary>
    /// Marked null! only to silence nullable warnings; the value stays null until something assigns
    /// it.
    /// </summary>
    public string Handle { get; set; } = null!;
    public string? Id { get; set; }
    public bool IsFailed { get; set; }
    public bool IsSettled { get; set; }
    public int? Number { get; set; }
    public List<BillwerkInvoiceOrderLineDto> OrderLines { get; set; }
    public string? Plan { get; set; }
    public bool Processing { get; set; }
    public DateTimeOffset? Settled { get; set; }
    public string State { get; set; } = null!;
    public string? Subscription { get; set; }
    public string Type { get; set; } = null!;

    public BillwerkInvoiceDto() 
    {
        // Starting with an empty list keeps OrderLines non-null on a new instance, so callers can
        // iterate it before anything is assigned.
        OrderLines = [];
    }
}
