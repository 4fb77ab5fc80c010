using System;
using System.Collections.Generic;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Orders;

/// <summary>
/// The current agent's orders as the kiosk knows them.
/// </summary>
/// <param name="Orders">The orders.</param>
/// <param name="FetchedAt">When Sapera was asked, if it was.</param>
public sealed record MyOrders(IReadOnlyList<OrderView> Orders, DateTimeOffset? FetchedAt);

/// <summary>One line of an order as the card shows it.</summary>
/// <param name="Id">The order line in Sapera.</param>
/// <param name="Uuid">The line's unique key.</param>
/// <param name="ProductId"/><param name="VariantId"/><param name="Name"/>
/// <param name="Quantity">The ordered quantity.</param>
/// <param name="Price"/>
/// <param name="Amount">The line amount.</param>
/// <param name="IsLocked">Whether the line can no longer be changed.</param>
public sealed record OrderLine(int Id, Guid Uuid, int ProductId, int? VariantId, string Name, decimal Quantity, decimal Price, decimal Amount, bool IsLocked);
