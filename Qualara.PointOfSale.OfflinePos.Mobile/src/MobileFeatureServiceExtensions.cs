/*
 * Registers each feature's service singletons and its change handlers. Every handler goes under
 * IChangeHandler, so resolving IEnumerable<IChangeHandler> yields all of them in registration
 * order. These are plain AddSingleton calls, so calling this method twice would register each
 * handler twice.
 */
using Qualara.PointOfSale.OfflinePos.Mobile.Components;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Mobile.Counting;
using Qualara.PointOfSale.OfflinePos.Mobile.MyDay;
using Qualara.PointOfSale.OfflinePos.Mobile.Orders;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.Mobile.Receiving;
using Qualara.PointOfSale.OfflinePos.Mobile.Tasks;
using Microsoft.Extensions.DependencyInjection;

namespace Qualara.PointOfSale.OfflinePos.Mobile;

/// <summary>
/// Registers the feature slices: stock counting, sales orders (with the <see cref="SalesOrderService"/>
/// save hook and the sale change handlers), my day, tasks and goods receiving.
/// </summary>
public static class MobileFeatureServiceExtensions
{
    public static IServiceCollection AddMobileFeatures(this IServiceCollection services)
    {
        // Unlike the TryAdd calls in AddMobileDevice, this adds SafeLoad alongside any earlier
        // registration instead of skipping. When one instance is resolved, the last registration
        // wins.
        services.AddSingleton<SafeLoad>();

        services.AddSingleton<ProductLookup>();
        services.AddSingleton<StockCountService>();
        services.AddSingleton<IChangeHandler, StockCountSendHandler>();

        services.AddSingleton<SalesOrderService>();
        services.AddSingleton<IChangeHandler, AddItemHandler>();
        services.AddSingleton<IChangeHandler, ChangeQuantityHandler>();
        services.AddSingleton<IChangeHandler, WorkDoneHandler>();
        services.AddSingleton<OrderJournal>();
        // Maps IOrderSavedHook to the already registered SalesOrderService singleton, so both
        // resolve to one shared instance rather than two.
        services.AddSingleton<IOrderSavedHook>(sp => sp.GetRequiredService<SalesOrderService>());
        services.AddSingleton<IChangeHandler, EditOrderHandler>();
        services.AddSingleton<IChangeHandler, CreateOrderHandler>();

        services.AddSingleton<MyDayService>();

        services.AddSingleton<TaskService>();
        services.AddSingleton<IChangeHandler, TaskStateHandler>();
        services.AddSingleton<IChangeHandler, WorklogHandler>();

        services.AddSingleton<GoodsReceiptService>();
        services.AddSingleton<IChangeHandler, ReceiveHandler>();
        services.AddSingleton<IChangeHandler, InStockHandler>();

        return services;
    }
}
