namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Contains invoice order line data retrieved from Billwerk service
/// </summary>
public class BillwerkInvoiceOrderLineDto
{
    public int Amount { get; set; }
    public string? Id { get; set; }
    public string? ordertext { get; set; } 
    public string? Origin { get; set; }
    public int Quantity { get; set; }
    public DateTimeOffset Timestamp { get; set; }
    /// <summary>
    /// vat and ordertext are lower-case, unlike the other properties; a case-sensitive name match
    /// depends on that spelling.
    /// </summary>
    public decimal vat { get; set; }
}
