using Qualara.Financial.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Orders;

/// <summary>
/// The order state an update expects the order to be in.
/// </summary>
/// <param name="State"/>
public sealed record OrderPrecondition(SalesOrderState State);
