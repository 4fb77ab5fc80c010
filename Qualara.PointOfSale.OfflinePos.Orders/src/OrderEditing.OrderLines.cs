/*
 * Saves an order's edited lines to the remote sales order service in two phases. SaveLinesAsync
 * first adds every line that has no id, one call per line, and uses MadeBeforeAsync to recover a
 * line whose earlier add was sent but never confirmed. It then compares the lines against the
 * `before` snapshots and gathers deletions, reordering and per-field changes into one batch that
 * UpdateAsync sends. SetActionCodeAsync and FinancialDataAsync fetch the accounting data that some
 * field changes must carry. `before` is shared state: it grows as adds succeed and is replaced by
 * copies of `after` only once the batch is accepted.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using Localization = Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.Orders;

public sealed partial class OrderEditing
{

    /// <summary>
    /// Adds the register's new lines to Sapera and pushes the register's changes back. Changes
    /// travel as narrow Sapera updates. `progress` is reported after every step.
    /// 
    /// `before` is the register's last known version per line, by id. A line without an id is
    /// new. A new line whose add was already sent is first looked up in Sapera, so a retried
    /// add does not duplicate it.
    /// 
    /// `before` rewrites itself to the lines once the pass succeeds, so a retried pass finds no
    /// changes. A pass that does not finish leaves `before` holding the additions made so far.
    /// </summary>
    private async Task SaveLinesAsync(int orderId, List<OrderLineEdit> before, IReadOnlyList<OrderLineEdit> after, int organizationalUnitId,
        ActionCodeLookup actionCodes, OrderEdit order, Func<Task>? progress)
    {
        var instanceId = order.ProductInstanceId;
        // The query is deferred, so each line is tested only when the enumerator reaches it.
        // Giving the current line an Id inside the loop does not disturb the walk.
        var added = after.Where(it => it.Id is null);
        using (var lines = added.GetEnumerator())
            while (lines.MoveNext())
            {
                var line = lines.Current;
                if (line.IsAddSent)
                {
                    // The recovered line is a copy of the server's own line, so it becomes the
                    // baseline for the comparison below. Anything the register set beyond product,
                    // variant and quantity, such as a price, is then sent as a change.
                    var made = await MadeBeforeAsync(orderId, before, after, line);
                    if (made is not null)
                    {
                        line.Id = made.Id;
                        line.Uuid = made.Uuid;
                        line.IsInstanceProduct = made.IsInstanceProduct;
                        line.InventoryJson = made.InventoryJson;
                        line.IsAddSent = false;
                        before.Add(made);
                        if (progress is not null) await progress();
                        continue;
                    }
                }

                // The flag is set and reported before the call goes out. A pass that breaks off
                // after sending therefore still carries the flag into the next pass and takes the
                // lookup path above.
                line.IsAddSent = true;
                if (progress is not null) await progress();
                // The reply's last sales order item is taken as the line just added.
                var added_item = (await _session.CallAsync(async clients => (await clients.Resolve<ISalesOrderApiServiceAsyncClient>()
                    .AddProductToSalesOrderAsync(new()
                    {
                        SalesOrderId = orderId,
                        Product = new()
                        {
                            Kind = ProductDescriptorKind.Id,
                            Id = line.ProductId.ToOptional()
                        },
                        VariantId = line.VariantId?.ToOptional(),
                        OrganizationalUnitId = organizationalUnitId.ToOptional(),
                        Quantity = line.Quantity.ToOptional()
                    })).UnwrapValue())).salesOrderItems?.LastOrDefault();
                // Throwing here leaves IsAddSent true, so a retried pass searches for the line
                // before adding it again.
                if (added_item is null) throw new InvalidOperationException(Localization.Texts.LF("Sapera tilføjede ikke {0}", line.Name));
                line.Id = added_item.Id;
                line.IsAddSent = false;
                line.IsInstanceProduct = added_item.InventoryItemData?.IsProductInstanceRequired ?? false;
                line.InventoryJson = added_item.InventoryItemData is { } data ? System.Text.Json.JsonSerializer.Serialize(data) : null;
                // The snapshot stands for what the server holds after a bare add. Fields the add
                // request does not carry are cleared, so the comparison below sends them as
                // changes. For example, a line priced 100 gets a snapshot with Price null, so
                // Price counts as changed and goes out as a manual price.
                var snapshot = line.Copy();
                snapshot.Price = null;
                snapshot.ActionCodeId = null;
                snapshot.Discount = null;
                snapshot.StateId = null;
                snapshot.PublicNote = null;
                snapshot.InternalNote = null;
                snapshot.Uuid = added_item.Uuid;
                snapshot.FixedGroup = null;
                snapshot.FixedAsOneLine = false;
                snapshot.FixedGroupText = null;
                snapshot.FixedGroupQuantity = null;
                // Exempt VAT and cost price come from the server's reply, so they count as changed
                // only where the register's value differs from it.
                snapshot.IsExemptVat = added_item.IsExemptVat;
                snapshot.CostPrice = added_item.InventoryItemData?.CostPrice;
                snapshot.IsCostPriceManual = false;
                line.Uuid = added_item.Uuid;
                before.Add(snapshot);
                if (progress is not null) await progress();
            }

        // ToDictionary throws if two lines share an id.
        var kept = after.Where(it => it.Id.HasValue).ToDictionary(it => it.Id!.Value);
        // These ids appear in `before` but are missing from `after`. Locked lines are never
        // deleted.
        var gone = before.Where(it => it.Id is { } existing && !kept.ContainsKey(existing) && !it.IsLocked).Select(it => it.Id!.Value).ToList();
        var updates = new List<IModelUpdateContract<SalesOrder>>();
        if (gone.Count > 0)
            updates.Add(new DeleteSalesOrderItemsModelUpdate { IdsToDelete = gone });

        var afterIds = after.Where(it => it.Id.HasValue).Select(it => it.Id!.Value).ToList();
        // Compares the order of the kept ids in `after` with their order in `before`. Added lines
        // were appended to `before`, so for after [5, 12, 7] with 12 new, before reads [5, 7, 12]
        // and the lines count as moved.
        var moved = !afterIds.SequenceEqual(before.Where(it => it.Id is { } existing && afterIds.Contains(existing)).Select(it => it.Id!.Value));

        // Locked lines send no changes at all, though they still count toward positions in
        // afterIds.
        using var change = after.Where(it => it.Id.HasValue && !it.IsLocked).GetEnumerator();
        while (change.MoveNext())
        {
            var line = change.Current;
            var original = before.FirstOrDefault(it => it.Id == line.Id);
            // A line whose id has no snapshot in `before` is skipped.
            if (original is null) continue;
            var item = new ChangeSalesOrderItemModelUpdate { ItemId = line.Id!.Value };
            var any = false;
            var changed = OrderLineChanges.Between(original, line);
            if (moved)
            {
                // After any reorder, every unlocked line gets its 1-based position in `after`. An
                // id at index 0 gets Order 1.
                item.Order = (afterIds.IndexOf(line.Id!.Value) + 1).ToOptional();
                any = true;
            }
            if (changed.Contains(OrderLineField.Quantity))
            {
                item.Quantity = line.Quantity.ToOptional();
                any = true;
            }

            // A custom price that is cleared goes as a price no longer set by hand, so Sapera
            // prices the line itself again.
            if (changed.Contains(OrderLineField.Price) && line.Price is { } custom)
            {
                item.Price = custom.ToOptional();
                item.IsPriceChangedManually = true.ToOptional();
                any = true;
            }
            else if (line.Price is null && original.Price is not null)
            {
                item.IsPriceChangedManually = false.ToOptional();
                any = true;
            }

            if (changed.Contains(OrderLineField.ActionCode))
            {
                // SetActionCodeAsync also sets IsExemptVat on the item. If ExemptVat changed too,
                // the block below overwrites that value.
                await SetActionCodeAsync(item, line, organizationalUnitId, actionCodes, instanceId, order.IsExemptVat);
                any = true;
            }

            if (changed.Contains(OrderLineField.ExemptVat))
            {
                item.IsExemptVat = line.IsExemptVat.ToOptional();
                // Financial data is attached only when the service provides it. Otherwise only the
                // exemption flag goes out.
                if (await FinancialDataAsync(line, organizationalUnitId, order.CustomerId) is { } data)
                    item.FinancialData = data.ToOptional();
                any = true;
            }

            if (changed.Contains(OrderLineField.Discount))
            {
                // A cleared discount is sent as 0.
                item.ManualDiscountAmount = (line.Discount ?? 0).ToOptional();
                any = true;
            }

            if (changed.Contains(OrderLineField.State))
            {
                item.StateId = new() { Value = line.StateId };
                any = true;
            }

            if (changed.Contains(OrderLineField.PublicNote))
            {
                item.PublicNoteSource = new() { Value = Blank(line.PublicNote) };
                any = true;
            }

            if (changed.Contains(OrderLineField.InternalNote))
            {
                item.InternalNoteSource = new() { Value = Blank(line.InternalNote) };
                any = true;
            }

            // A location that was cleared sends nothing.
            if (changed.Contains(OrderLineField.Location) && line.LocationId is { } locationId)
            {
                // A missing location name is sent as an empty string.
                item.Location = new StockLocation { LocationId = locationId, OrganizationalUnitId = line.LocationUnitId, DisplayName = line.LocationName ?? "" }.ToOptional();
                item.IsLocationChangedManually = true.ToOptional();
                any = true;
            }

            var costChanged = changed.Contains(OrderLineField.CostPrice);
            if (changed.Contains(OrderLineField.Instance) || costChanged)
            {
                // A line without stored inventory data sends no instance or cost change.
                if (line.InventoryJson is { } json)
                {
                    // The stored inventory data is deserialized and sent back whole. The instance
                    // id is always overwritten, and the cost price only when it changed, in which
                    // case it is marked as manual.
                    var inventory = System.Text.Json.JsonSerializer.Deserialize<SalesItemInventoryData>(json) ?? throw new InvalidOperationException(Localization.Texts.LF("Linjen {0} mangler sine lagerdata", line.Name));
                    inventory.InstanceId = line.InstanceId;
                    if (costChanged)
                    {
                        inventory.CostPrice = line.CostPrice;
                        inventory.IsCostPriceChangedManually = true;
                    }
                    item.InventoryItemData = inventory.ToOptional();
                    any = true;
                }
            }
            if (changed.Contains(OrderLineField.FixedPrice))
            {
                // Clearing the group sends a null number, AsOneLine false and a null quantity.
                item.FixedPriceGroup = new FixedPriceGroup
                {
                    Number = line.FixedGroup,
                    AsOneLine = line.FixedGroup is not null && line.FixedAsOneLine,
                    GroupLineText = line.FixedGroupText ?? "",
                    Quantity = line.FixedGroup is not null ? line.FixedGroupQuantity : null
                }.ToOptional();
                any = true;
            }

            // An item that carries no change is left out of the batch.
            if (any) updates.Add(item);
        }

        // When there is nothing to send, `before` keeps the snapshots added above and progress is
        // not reported again.
        if (updates.Count is 0) return;
        await UpdateAsync(orderId, updates);
        // This runs only after UpdateAsync returned. A failed update throws first and leaves
        // `before` as it was, so the next pass computes the same changes again.
        before.Clear();
        before.AddRange(after.Select(it => it.Copy()));
        if (progress is not null) await progress();
    }

    /// <summary>
    /// The line Sapera has for one whose add was sent but never confirmed. Product, variant and
    /// quantity is identity enough — several lines of the same product are interchangeable anyway.
    /// </summary>
    private async Task<OrderLineEdit?> MadeBeforeAsync(int orderId, IReadOnlyList<OrderLineEdit> before, IReadOnlyList<OrderLineEdit> after, OrderLineEdit line)
    {
        // Fetches the whole order. If the order is gone, this throws instead of adding the line
        // again.
        var order = await FetchAsync(orderId) ?? throw new InvalidOperationException(Localization.Texts.L("Ordren findes ikke længere i Sapera"));
        // Ids already held by either list are excluded, so a line the register already tracks is
        // never claimed for a new one.
        var known = before.Concat(after).Where(it => it.Id is not null).Select(it => it.Id!.Value).ToHashSet();
        // Returns a copy of the first matching line, or null if none matches, in which case the
        // caller sends the add again.
        return order.Lines.FirstOrDefault(it => it.Id is { } identity && !known.Contains(identity) && it.ProductId == line.ProductId && it.VariantId == line.VariantId && it.Quantity == line.Quantity)?.Copy();
    }

    // Changing an action code also carries the contra account settings Sapera gives for it,
    // and the VAT exemption the code may turn on
    private async Task SetActionCodeAsync(ChangeSalesOrderItemModelUpdate change, OrderLineEdit line,
        int organizationalUnitId, ActionCodeLookup actionCodes, int? orderInstanceId, bool orderExemptVat)
    {
        // With no matching code, the contra account settings are reset to empty ones and the VAT
        // exemption falls back to the order's own.
        var code = actionCodes.Find(line.ActionCodeId);
        if (code is null)
        {
            change.ContraAccountSettings = new SaleContraAccountSettings().ToOptional();
            change.IsExemptVat = orderExemptVat.ToOptional();
            return;
        }

        // The instance sent depends on the account mode. Two modes use the order's product
        // instance, two use the line's cost instance, and every other mode sends none.
        var settings = await _session.CallAsync(async clients => (await clients.Resolve<IInvoiceApiServiceAsyncClient>().GetContraAccountSettingsAsync(new()
        {
            ActionCodeId = code.Id,
            ProductId = line.ProductId,
            ProductInstanceId = code.AccountMode is ActionCodeAccountMode.UseInstanceManufacturerAccount or ActionCodeAccountMode.CostRelatedInstance ? orderInstanceId : code.AccountMode is ActionCodeAccountMode.CostSelectedInstance or ActionCodeAccountMode.PartSaleSelectedInstance ? line.CostInstanceId : null,
            OrganizationalUnitId = organizationalUnitId
        })).UnwrapValue());
        // A refusal aborts the whole save and names the code, the line and the returned result
        // code.
        if (settings.IsSuccess is false) throw new InvalidOperationException(Localization.Texts.LF("Forkoden {0} kan ikke bruges på {1}: {2}", code.Name, line.Name, settings.Code));
        change.ContraAccountSettings = settings.ContraAccountSettings.ToOptional();
        // The line is exempt when either the code or the order exempts it.
        change.IsExemptVat = (code.ExemptVat || orderExemptVat).ToOptional();
    }

    // Sapera's financial data for the line, or null when Sapera refuses to give it
    private async Task<SalesItemFinancialData?> FinancialDataAsync(OrderLineEdit line, int organizationalUnitId, int? customerId)
    {
        try
        {
            // Asks for a single key and returns the first result's value. IsUsed is true whenever
            // the line has a used VAT rate.
            return (await _session.CallAsync(async clients => (await clients.Resolve<ISalesItemAccountingApiServiceAsyncClient>().GetSalesItemsFinancialDataAsync(new()
            {
                Keys = [new()
                {
                    ProductId = line.ProductId,
                    OrganizationalUnitId = organizationalUnitId,
                    CustomerActorId = customerId,
                    IsExemptVat = line.IsExemptVat,
                    IsUsed = line.UsedVatRate is not null,
                    ForceSaleAsNew = false,
                    IsProductInstancePurchase = false
                }]
            })).UnwrapValue())).FirstOrDefault()?.GetValueOrDefault();
        }
        catch (MisaviaRefusedException)
        {
            // Only this refusal exception is turned into null. Any other failure propagates to the
            // caller.
            return null;
        }
    }

    private async Task UpdateAsync(int orderId, List<IModelUpdateContract<SalesOrder>> updates)
    {
        var result = await _session.CallAsync(async clients => (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().UpdateSalesOrderAsync(new()
        {
            EntityId = orderId,
            ModelUpdates = updates
        })).UnwrapValue());
        // Any code other than Success throws. SaveLinesAsync then stops before it rewrites
        // `before`.
        if (result.Code is not UpdateSalesOrderResultCode.Success) throw new InvalidOperationException(Localization.Texts.LF("Sapera gemte ikke linjerne: {0}", result.Code));
    }
}
