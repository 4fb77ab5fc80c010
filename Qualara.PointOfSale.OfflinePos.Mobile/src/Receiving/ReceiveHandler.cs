/*
 * Turns a journaled goods-receipt change into server updates. Check walks the change's lines
 * against the receipt it is given and stops at the first line that is gone or whose quantity
 * differs. DoApplyAsync merges quantities, sales prices, serial drafts and chosen instances into
 * one update per item id in a dictionary. It then appends create updates for extra products, after
 * looking them up and fetching the stock unit's default location. ReceiptId, LoadAsync and Session
 * tie it to the base class, and the returned text reports the outcome.
 */
using System.Text.Json;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.App;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Receiving
{
    /// <summary>
    /// Replays <c>receipt.receive</c> journal entries: checks the receipt's current
    /// quantities against the change, then sends ONE update command with the quantities,
    /// the serial numbers, the instances, the prices and any items added on the road. Extra
    /// lines are first resolved into products with Sapera's own lookup service
    /// (<c>GetProductInfosAsync</c>). The command's result code says whether the server
    /// accepted or the receipt had already been saved before.
    /// </summary>
    public sealed class ReceiveHandler(SaperaSession session, GoodsReceiptService receipts) : GoodsReceiptHandlerBase(session, receipts)
    {
        public override string Kind => "receipt.receive";

        /// <summary>
        /// Deserializes the whole payload only to hand the base class the receipt id.
        /// </summary>
        protected override int ReceiptId(JournalEntry entry) => GoodsReceiptService.Read<ReceiveChange>(entry.Payload).ReceiptId;

        protected override PreconditionCheck Check(JournalEntry entry, PurchaseDelivery delivery)
        {
            var change = GoodsReceiptService.Read<ReceiveChange>(entry.Payload);
            foreach (var line in change.Lines)
            {
                // A null item list counts as empty, so every line of the change is then reported
                // as removed.
                var current = (delivery.PurchaseDeliveryItems ?? [])
                    .FirstOrDefault(it => it.Id == line.ItemId);
                if (current is null)
                    return PreconditionCheck.Changed(Store.Localization.Texts.LF("Linjen {0} er fjernet i Sapera", line.Name));
                // The comparison is with FromQuantity, the quantity the change started from, not
                // the new one. Example: FromQuantity 5 with the receipt now showing 3.5 yields the
                // message with "3.5 (var 5)", since 0.## prints at most two decimals.
                if (current.Quantity != line.FromQuantity)
                    return PreconditionCheck.Changed(Store.Localization.Texts.LF("Antallet på {0} er ændret i Sapera til {1:0.##} (var {2:0.##})", line.Name, current.Quantity, line.FromQuantity));
            }
            // Reached only when every line was found with its old quantity; a change with no lines
            // also passes.
            return PreconditionCheck.Ok;
        }

        protected override async Task<string> DoApplyAsync(JournalEntry entry)
        {
            var change = GoodsReceiptService.Read<ReceiveChange>(entry.Payload);
            // Each changed line gets an explicit quantity. ToDictionary throws if two lines share
            // an item id, so Lines must hold each item at most once.
            var lines = change.Lines.ToDictionary(it => it.ItemId,
                it => new ChangePurchaseDeliveryItemModelUpdate
                {
                    ItemId = it.ItemId,
                    Quantity = new Optional<decimal?> { Value = it.Quantity }
                });
            foreach (var price in change.SalesPrices ?? [])
            {
                // A price for an item without a quantity change gets an update holding only its
                // id, so its quantity stays unset rather than being zeroed.
                if (!lines.TryGetValue(price.ItemId, out var line))
                    lines[price.ItemId] = line = new ChangePurchaseDeliveryItemModelUpdate { ItemId = price.ItemId };
                line.SalesPrice = new Optional<decimal?> { Value = price.SalesPrice };
                // The product-price flag is only ever set to true; otherwise it is left out of the
                // update.
                if (price.UpdateProduct)
                    line.UpdateProductSalesPrice = true.ToOptional();
            }
            foreach (var serials in change.SerialNumbers ?? [])
            {
                // Serials merge into the same per-item update. The item's whole draft list is
                // replaced, so a later entry for the same item wins.
                if (!lines.TryGetValue(serials.ItemId, out var line))
                    lines[serials.ItemId] = line = new ChangePurchaseDeliveryItemModelUpdate { ItemId = serials.ItemId };
                line.InstanceDraftUpdates = ((IList<IPurchaseProductInstanceDraftsModelUpdate>)serials.SerialNumbers.Select(serial =>
                    (IPurchaseProductInstanceDraftsModelUpdate)new AddPurchaseProductInstanceDraftModelUpdate
                    {
                        // The cast makes the optional's type string?. Each draft gets a new Guid
                        // on every apply, unlike the extras' Uuids, which come from the payload.
                        SerialNumber = ((string?)serial).ToOptional(),
                        UniqueId = Guid.NewGuid().ToOptional()
                    }).ToList()).ToOptional();
            }
            // Chosen instances: the line gets the instance's inventory data and quantity 1.
            if (change.Instances is { Count: > 0 })
            {
                // The receipt is loaded again only when instances were chosen, and the whole
                // change is refused if it no longer exists.
                var delivery = await LoadAsync(change.ReceiptId)
                    ?? throw new ChangeRefusedException(Store.Localization.Texts.L("Modtagelsen findes ikke længere i Sapera"));
                foreach (var chosen in change.Instances)
                {
                    var baseItem = (delivery.PurchaseDeliveryItems ?? [])
                        .FirstOrDefault(it => it.Id == chosen.ItemId)
                        ?? throw new ChangeRefusedException(Store.Localization.Texts.LF("Linjen til {0} er fjernet i Sapera", chosen.DisplayName));
                    // A detached copy of the line's inventory data with the chosen instance id.
                    var inventoryData = JsonSerializer.Deserialize<PurchaseDeliveryItemInventoryData>(
                        JsonSerializer.Serialize(baseItem.InventoryItemData))!;
                    // Only the copy gets the instance id; baseItem keeps its own data.
                    inventoryData.InstanceId = chosen.InstanceId;
                    if (!lines.TryGetValue(chosen.ItemId, out var line))
                        lines[chosen.ItemId] = line = new ChangePurchaseDeliveryItemModelUpdate { ItemId = chosen.ItemId };
                    line.InventoryItemData = inventoryData.ToOptional();
                    // This overrides any quantity from Lines. Example: an item changed to 4 with a
                    // chosen instance is sent with quantity 1 and that instance's data.
                    line.Quantity = new Optional<decimal?> { Value = 1m };
                }
            }
            // Per-item updates come first, and create updates for extras are appended after them.
            var updates = new List<IModelUpdateContract<PurchaseDelivery>>(lines.Values);
            if (change.Extra.Count > 0)
            {
                // Extra lines are resolved into products and placed on the stock unit's
                // default location.
                var products = (await Session.CallAsync(async c =>
                    (await ((IQualaraAppContainer)c).Resolve<IProductApiServiceAsyncClient>()
                        .GetProductInfosAsync(new GetProductInfosRequest
                        {
                            Ids = change.Extra.Select(it => it.ProductId).Distinct().ToList(),
                            OrganizationUnitId = change.OrganizationalUnitId.ToOptional()
                        })).UnwrapValue()))
                    .ToDictionary(it => it.Id);
                // The default location can be null, in which case extras are created without a
                // location.
                var location = await Session.CallAsync(async c =>
                    (await ((IQualaraAppContainer)c).Resolve<IProductLocationApiServiceAsyncClient>()
                        .GetDefaultProductLocationOfStockOuAsync(new GetDefaultProductLocationOfStockOuRequest
                        {
                            OrganizationalUnitId = change.OrganizationalUnitId
                        })).UnwrapValue().GetValueOrDefault());
                foreach (var extra in change.Extra)
                {
                    // One unknown product refuses the whole change before any command is sent.
                    var product = products.GetValueOrDefault(extra.ProductId)
                        ?? throw new ChangeRefusedException(Store.Localization.Texts.LF("Produktet {0} findes ikke i Sapera", extra.Name));
                    // The extra's Uuid is read from the journal payload, so it is the same on
                    // every replay. The price is the product's cost price, or 0 when it has none.
                    updates.Add(new CreatePurchaseDeliveryItemModelUpdate
                    {
                        Uuid = extra.Uuid.ToOptional(),
                        Quantity = extra.Quantity.ToOptional(),
                        Price = product.CostPrice.GetValueOrDefault(),
                        Location = location is null
                            ? null
                            : new StockLocation
                            {
                                LocationId = location.Id,
                                OrganizationalUnitId = change.OrganizationalUnitId,
                                DisplayName = location.DisplayName
                            }.ToOptional(),
                        InventoryItemData = new PurchaseDeliveryItemInventoryData
                        {
                            ProductId = product.Id,
                            VariantId = extra.VariantId,
                            ProductIdentifier = product.ProductIdentifier,
                            DisplayName = extra.Name,
                            ProductKind = product.Type,
                            IsFractionalQuantityAllowed = product.IsFractionalQuantityAllowed,
                            IsPriceChangeAllowed = product.IsPriceChangeAllowed,
                            IsCustomDisplayNameAllowed = product.AllowCustomDisplayName,
                            IsUserDefinedPriceAllowed = product.IsUserDefinedPriceAllowed,
                            InstanceRequirement = product.InstanceRequirementOnPurchase,
                            IsProductInstanceRequired = product.IsInstanceRequired,
                            ShouldBeBookedStandalone = product.ShouldBeBookedStandalone
                        }
                    });
                }
            }

            // All updates go in a single command for the receipt.
            var result = await Session.CallAsync(async c =>
                (await ((IQualaraAppContainer)c).Resolve<IPurchaseDeliveryApiServiceAsyncClient>()
                    .UpdatePurchaseDeliveryAsync(new UpdatePurchaseDeliveryCommand
                    {
                        EntityId = change.ReceiptId,
                        ModelUpdates = updates
                    })).UnwrapValue());

            // FoundDuplicates maps to the already-saved text; every other result code maps to the
            // saved text.
            return result.Code == UpdatePurchaseDeliveryResultCode.FoundDuplicates
                ? "Var allerede gemt"
                : "Gemt";
        }
    }
}
