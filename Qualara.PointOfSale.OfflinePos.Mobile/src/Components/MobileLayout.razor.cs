/*
 * Declares a seven-value page enum, from Home to GoodsReceipt, in the mobile components namespace.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Qualara.Core.Contract;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Components;

/// <summary>
/// Members take integers from zero in order, so reordering them changes their stored values.
/// </summary>
public enum MobilePage { Home, Journal, SalesOrders, StockCount, Tasks, MyDay, GoodsReceipt }
