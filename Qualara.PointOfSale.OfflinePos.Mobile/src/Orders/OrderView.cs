using Qualara.Financial.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Orders;

/// <summary>
/// En sales-ordre flattened til det der vises i listen.
/// </summary>
public sealed record OrderView(int Id, string Identifier, string? Subject, SalesOrderState State,
                                int OrganizationalUnitId, string? CustomerName, string? Phone, string? Address,
                                string? TaskDescription, DateTimeOffset? TaskStart, DateTimeOffset? TaskEnd,
                                string? PublicNote, string? InternalNote, decimal TotalAmount,
                                IReadOnlyList<OrderLine> Lines);
