using InvoiceState = Qualara.Financial.Web.ServiceClients.InvoiceState;

namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>The slice of a server invoice the clerk picks from.</summary>
public sealed record InvoiceInfo(
    int Id, long Number, int? CustomerId, string CustomerName, decimal TotalAmount,
    decimal RemainingAmount, decimal PaymentInProgressAmount, InvoiceState State,
    DateTimeOffset? InvoiceDate);
