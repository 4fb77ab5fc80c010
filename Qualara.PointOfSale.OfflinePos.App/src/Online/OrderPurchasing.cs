/*
 * Turns a sales order into purchase suggestions and then into purchase orders. RowsAsync loads the
 * order's plain product lines. It then does one batched product lookup and one batched
 * supplier-name lookup, and yields a row per line that still has a positive quantity to buy.
 * OrderAsync takes such rows and groups them by supplier. It reloads product info for each group
 * and creates one purchase order per supplier, whose lines point back to the sales order items.
 * The supplier id, supplier name and cost carried on each row are what OrderAsync groups and
 * prices by.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

using Qualara.Core.Contract.Api;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

/// <summary>Sapera creates purchase orders; cost comes from the supplier link, else from the product.</summary>
public sealed class OrderPurchasing(RegisterAccess access, Availability availability)
{
    private RegisterAccess access = access;
    private Availability availability = availability;

    /// <summary>Order lines without a specific unit. Short-only keeps what is still missing.</summary>
    public async Task<IReadOnlyList<OrderPurchaseRow>> RowsAsync(int salesOrderId, bool onlyShort)
    {
        // Only the order's items are requested. A null order, after unwrapping, raises
        // InvalidOperationException with a localized message instead of returning an empty list.
        Qualara.Financial.Web.ServiceClients.SalesOrder order =
            await access.Session.CallAsync(async clients => (await clients.Resolve<Qualara.Financial.Web.ServiceClients.ISalesOrderApiServiceAsyncClient>().GetSalesOrderAsync(new()
            {
                Id = salesOrderId,
                PropertiesToLoad = Qualara.Financial.Web.ServiceClients.SalesOrderProperties.SalesOrderItems
                    .ToOptional()
            })).UnwrapValue().GetValueOrDefault())
        ?? throw new InvalidOperationException(Texts.L("Ordren findes ikke i Sapera."));

        // The property pattern drops items without inventory data, items without a positive
        // product id, and items already bound to a specific instance. Sorting by Order keeps the
        // rows in the order's own line sequence.
        List<Qualara.Financial.Web.ServiceClients.SalesOrderItem> items = [.. (order.SalesOrderItems ?? [])
            .Where(it => it.InventoryItemData is { ProductId: > 0, InstanceId: null })
            .OrderBy(it => it.Order)];
        // With no eligible lines, no product, supplier or stock calls are made.
        if (items.Count == 0)
        {
            return [];
        }

        List<int> productIds = [.. items.Select(it => it.InventoryItemData.ProductId).Distinct()];
        // One call fetches every distinct product at once. The results are keyed by product id for
        // the per-line lookups below.
        Dictionary<int, Qualara.Inventory.Web.ServiceClients.ProductInfo> products = await access.Session.CallAsync(async clients =>
        {
            IList<Qualara.Inventory.Web.ServiceClients.ProductInfo> info =
                (await clients.Resolve<Qualara.Inventory.Web.ServiceClients.IProductApiServiceAsyncClient>().GetProductInfosAsync(new()
                {
                    Ids = productIds,
                    OrganizationUnitId = access.OrganizationalUnitId.ToOptional()
                })).UnwrapValue();
            return info.ToDictionary(it => it.Id);
        });

        // Only the main supplier of each product is considered. OfType<int> discards products
        // whose supplier has no actor id.
        List<int> supplierIds = [.. products.Values.Select(it => it.MainSupplier?.SupplierActorId).OfType<int>().Distinct()];
        // The supplier call is skipped when there are no ids. The page size equals the number of
        // ids, so a single page covers them all.
        Dictionary<int, string> names = supplierIds.Count == 0
            ? []
            : await access.Session.CallAsync(async clients =>
            {
                IList<Qualara.Actors.Web.ServiceClients.Actor> page =
                    (await clients.Resolve<Qualara.Actors.Web.ServiceClients.IActorApiServiceAsyncClient>().GetActorsPageAsync(new()
                    {
                        Offset = 0,
                        Count = supplierIds.Count,
                        ActorIds = supplierIds.ToOptional<IList<int>>(),
                        PropertiesToLoad = Qualara.Actors.Web.ServiceClients.ActorProperties.Relations
                    })).UnwrapValue().Entries;
                return page.ToDictionary(it => it.Id, it => Customers.Item(it).Name);
            });

        List<OrderPurchaseRow> rows = [];
        foreach (Qualara.Financial.Web.ServiceClients.SalesOrderItem item in items)
        {
            Qualara.Financial.Web.ServiceClients.SalesItemInventoryData inventory = item.InventoryItemData;
            // Without onlyShort the whole line quantity is proposed.
            decimal missing = item.Quantity;
            if (onlyShort)
            {
                // Stock is queried once per line, not batched. A null answer counts as zero on
                // hand.
                decimal on = await availability.HereAsync(inventory.ProductId, inventory.VariantId) ?? 0;
                // Only the negative part of stock counts as short. It is capped at the line
                // quantity and reduced by what is already awaiting delivery. Example: on = -5,
                // quantity 3, awaiting 1 gives min(5, 3) - 1 = 2. With on >= 0 the result is 0.
                missing = Math.Max(0, Math.Min(Math.Max(0, -on), item.Quantity) - (item.AwaitsDeliveryQuantity ?? 0));
            }

            // Lines with nothing left to buy produce no row.
            if (missing <= 0)
            {
                continue;
            }

            // The product may be absent from the lookup. In that case the name falls back to an
            // empty string, the supplier is null and the cost is 0.
            Qualara.Inventory.Web.ServiceClients.ProductInfo? info = products.GetValueOrDefault(inventory.ProductId);
            Qualara.Inventory.Web.ServiceClients.ProductSupplier? supplier = info?.MainSupplier;
            // Cost prefers the supplier's cost price, then the product's, then 0. The name prefers
            // the order line's display name over the product's.
            rows.Add(new(
                item.Id,
                inventory.ProductId,
                inventory.VariantId,
                inventory.DisplayName ?? info?.DisplayName ?? "",
                missing,
                supplier?.SupplierActorId,
                supplier?.SupplierActorId is int actor ? names.GetValueOrDefault(actor) : null,
                supplier?.CostPrice ?? info?.CostPrice ?? 0));
        }

        return rows;
    }

    /// <summary>One Sapera purchase per supplier, linked back to the till order.</summary>
    public async Task<IReadOnlyList<int>> OrderAsync(
        int salesOrderId,
        string salesOrderIdentifier,
        IEnumerable<OrderPurchaseRow> rows)
    {
        List<int> created = [];
        // Rows with no positive quantity or no supplier are ignored. The key is the id and name
        // together, so rows for one supplier id share a purchase order only if their names match.
        foreach (IGrouping<(int Id, string Name), OrderPurchaseRow> supplier in rows
            .Where(it => it.Quantity > 0 && it.SupplierId is not null)
            .GroupBy(it => (Id: (int)it.SupplierId!, Name: it.SupplierName ?? "")))
        {
            // Product info is fetched again for each supplier group. If a row's product is missing
            // from the result, the indexer used when building the lines throws
            // KeyNotFoundException.
            Dictionary<int, Qualara.Inventory.Web.ServiceClients.ProductInfo> products =
                await access.Session.CallAsync(async clients =>
                {
                    IList<Qualara.Inventory.Web.ServiceClients.ProductInfo> info =
                        (await clients.Resolve<Qualara.Inventory.Web.ServiceClients.IProductApiServiceAsyncClient>().GetProductInfosAsync(new()
                        {
                            Ids = [.. supplier.Select(it => it.ProductId).Distinct()],
                            OrganizationUnitId = access.OrganizationalUnitId.ToOptional()
                        })).UnwrapValue();
                    return info.ToDictionary(it => it.Id);
                });
            // The projection is lazy. It runs when spread into ModelUpdates, and each line gets
            // its own new Uuid at that point.
            IEnumerable<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Financial.Web.ServiceClients.PurchaseOrder>> lines =
                supplier.Select(row =>
                {
                    // Each purchase line carries the row's quantity and cost. Its
                    // SaleItemReference ties it to the sales order item by item id, order id and
                    // identifier.
                    return (Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Financial.Web.ServiceClients.PurchaseOrder>)new Qualara.Financial.Web.ServiceClients.CreatePurchaseOrderItemModelUpdate()
                    {
                        Uuid = Guid.NewGuid().ToOptional(),
                        Quantity = row.Quantity,
                        Price = row.CostPrice,
                        InventoryItemData = Inventory(products[row.ProductId], row),
                        SaleItemReference = new Qualara.Financial.Web.ServiceClients.SaleEntityItemReference()
                        {
                            ItemId = row.ItemId,
                            EntityId = salesOrderId,
                            EntityIdentifier = salesOrderIdentifier,
                            EntityType = "SalesOrder"
                        }.ToOptional()
                    };
                });
            Qualara.Financial.Web.ServiceClients.CreatePurchaseOrderResult result =
                await access.Session.CallAsync(async clients =>
                {
                    Qualara.Financial.Web.ServiceClients.IPurchaseOrderApiServiceAsyncClient api =
                        clients.Resolve<Qualara.Financial.Web.ServiceClients.IPurchaseOrderApiServiceAsyncClient>();
                    // A fresh UniqueId is made per command. SkipAutoOrder is always set to true.
                    Qualara.Financial.Web.ServiceClients.CreatePurchaseOrderCommand command = new()
                    {
                        OrganizationalUnitId = access.OrganizationalUnitId.ToOptional(),
                        SkipAutoOrder = true.ToOptional(),
                        UniqueId = Guid.NewGuid().ToOptional()
                    };
                    // The supplier update comes first, followed by the item lines.
                    command.ModelUpdates =
                    [
                        new Qualara.Financial.Web.ServiceClients.SetPurchaseOrderSupplierModelUpdate()
                        {
                            Actor = new Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.ActorDescriptor>
                            {
                                Value = new Qualara.Financial.Web.ServiceClients.ActorDescriptor
                                {
                                    ActorId = supplier.Key.Id,
                                    FullName = supplier.Key.Name
                                }
                            }
                        },
                        .. lines
                    ];
                    return (await api.CreatePurchaseOrderAsync(command)).UnwrapValue();
                });
            // Ids are collected in group order. If a later group throws, the exception propagates
            // and the ids already created are not returned.
            created.Add(result.Id);
        }

        return created;
    }

    /// <summary>
    /// Product fields come from the freshly loaded product info. Variant and display name come from
    /// the row. Price change is always allowed on the line.
    /// </summary>
    private static Qualara.Financial.Web.ServiceClients.PurchaseItemInventoryData Inventory(
        Qualara.Inventory.Web.ServiceClients.ProductInfo product,
        OrderPurchaseRow row)
    {
        return new()
        {
            ProductId = product.Id,
            VariantId = row.VariantId,
            ProductIdentifier = product.ProductIdentifier,
            DisplayName = row.Name,
            ProductKind = product.Type,
            IsFractionalQuantityAllowed = product.IsFractionalQuantityAllowed,
            IsPriceChangeAllowed = true,
            InstanceRequirement = product.InstanceRequirementOnPurchase,
            IsProductInstanceRequired = product.IsInstanceRequired
        };
    }
}
