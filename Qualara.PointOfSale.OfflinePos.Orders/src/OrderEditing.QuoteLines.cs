/*
 * Saves the edited lines of a quote by turning the difference between the saved snapshot and the
 * edited list into one batch of model updates. The batch holds one delete for lines whose ids
 * vanished, one change per kept line that has differences, and one create per line without an id.
 * New lines are priced and filled with product, inventory and financial data while the batch is
 * built. On a quote with a customer, new lines may also get an automatic discount before the batch
 * is sent. After the single update call, the quote is read back so new lines take their ids by
 * UUID, and the snapshot is refilled so the next save compares against what was just written.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.App;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using System.Text.Json;

namespace Qualara.PointOfSale.OfflinePos.Orders
{
    public sealed partial class OrderEditing
    {
        /// <summary>
        /// Writes the line changes of a quote in one Sapera call, then takes over the ids
        /// Sapera gave the new lines.
        /// </summary>
        private async Task SaveQuoteLinesAsync(int quoteId, List<OrderLineEdit> before, IReadOnlyList<OrderLineEdit> after,
            int organizationalUnitId, ActionCodeLookup actionCodes, OrderEdit quote)
        {
            // All updates for this save are gathered here and sent in one call. If the list stays
            // empty, nothing is sent and the before snapshot is left as it was.
            List<IModelUpdateContract<SalesOrderQuote>> updates = [];

            // What no longer is in the list, goes too.
            Dictionary<int, OrderLineEdit> kept = after.Where(it => it.Id.HasValue).ToDictionary(it => it.Id!.Value);
            // Ids present in before but missing from kept are deleted. Lines of before without an
            // id are ignored, and ToDictionary above throws if after holds the same id twice.
            List<int> gone = before.Where(it => it.Id.HasValue && !kept.ContainsKey(it.Id!.Value)).Select(it => it.Id!.Value).ToList();
            if (gone.Count > 0)
            {
                updates.Add(new DeleteSalesOrderQuoteItemsModelUpdate { IdsToDelete = gone });
            }

            // Each line that stays is compared, so only what changed goes to Sapera.
            List<int> afterIds = after.Where(it => it.Id.HasValue).Select(it => it.Id!.Value).ToList();
            // Compares the order of the kept ids with their order before; deleted lines are
            // dropped from the old list first, so deleting alone does not count as a move. When
            // anything moved or a new line is added, every kept line is sent with its new position.
            bool moved = !afterIds.SequenceEqual(before.Where(it => it.Id.HasValue && afterIds.Contains(it.Id!.Value)).Select(it => it.Id!.Value))
                || after.Any(it => !it.Id.HasValue);
            // Example of moved: before ids 1,2,3 and after ids 1,3 give a filtered old order of
            // 1,3, so nothing moved. An after order of 3,1, or any new line, sets moved, and then
            // every kept line gets an Order.
            foreach (OrderLineEdit line in after.Where(it => it.Id.HasValue))
            {
                // A kept id with no counterpart in before has nothing to compare against, so it is
                // skipped and gets no update.
                OrderLineEdit? old = before.FirstOrDefault(it => it.Id == line.Id);
                if (old is null)
                {
                    continue;
                }

                ChangeSalesOrderQuoteItemModelUpdate change = new() { ItemId = line.Id!.Value };
                // Tracks whether any field was set, so a kept line with no differences adds
                // nothing to the batch.
                bool changed = false;
                if (moved)
                {
                    change.Order = Optional.ToOptional(after.ToList().IndexOf(line) + 1);
                    changed = true;
                }

                if (line.Quantity != old.Quantity)
                {
                    change.Quantity = Optional.ToOptional(line.Quantity);
                    changed = true;
                }

                // A null price is never sent as a change, so clearing the price keeps the saved
                // one. Any new price is flagged as set by hand.
                if (line.Price is decimal price && price != old.Price)
                {
                    change.Price = Optional.ToOptional(price);
                    change.IsPriceChangedManually = Optional.ToOptional(true);
                    changed = true;
                }

                // A missing discount counts as zero, so going from null to 0 is no change, and a
                // cleared discount is sent as 0.
                if ((line.Discount ?? 0) != (old.Discount ?? 0))
                {
                    change.ManualDiscountAmount = Optional.ToOptional(line.Discount ?? 0);
                    changed = true;
                }

                if (line.ActionCodeId != old.ActionCodeId || line.CostInstanceId != old.CostInstanceId)
                {
                    // The sales order change object only serves as a holder for
                    // SetActionCodeAsync. Its account settings and VAT flag are then copied onto
                    // the quote change.
                    ChangeSalesOrderItemModelUpdate settings = new() { ItemId = line.Id!.Value };
                    await SetActionCodeAsync(settings, line, organizationalUnitId, actionCodes, quote.ProductInstanceId, quote.IsExemptVat);
                    change.ContraAccountSettings = settings.ContraAccountSettings;
                    change.IsExemptVat = settings.IsExemptVat;
                    changed = true;
                }

                // This runs after the action code block, so when the line's VAT flag also changed
                // it overwrites the flag set by the action code. Financial data goes along only
                // when it could be fetched, but the flag is sent either way.
                if (line.IsExemptVat != old.IsExemptVat)
                {
                    change.IsExemptVat = Optional.ToOptional(line.IsExemptVat);
                    SalesItemFinancialData? data = await FinancialDataAsync(line, organizationalUnitId, quote.CustomerId);
                    if (data is not null)
                    {
                        change.FinancialData = Optional.ToOptional(data);
                    }

                    changed = true;
                }

                if (line.StateId != old.StateId)
                {
                    // The value is put into the Optional directly and may be null, so a removed
                    // state is carried along as well.
                    change.StateId = new Optional<int?> { Value = line.StateId };
                    changed = true;
                }

                // Both notes pass through Blank before the compare, and the result of Blank is
                // what gets sent.
                if (Blank(line.PublicNote) != Blank(old.PublicNote))
                {
                    change.PublicNoteSource = new Optional<string?> { Value = Blank(line.PublicNote) };
                    changed = true;
                }

                if (Blank(line.InternalNote) != Blank(old.InternalNote))
                {
                    change.InternalNoteSource = new Optional<string?> { Value = Blank(line.InternalNote) };
                    changed = true;
                }

                if (line.InstanceId != old.InstanceId)
                {
                    // An instance change is sent only when the line carries stored inventory JSON.
                    // Without that JSON, the change is dropped and does not by itself mark the
                    // line as changed.
                    string? inventoryJson = line.InventoryJson;
                    if (inventoryJson is not null)
                    {
                        // The stored inventory data is reused with only the instance swapped. JSON
                        // that deserializes to null throws, which stops the whole save before
                        // anything is sent.
                        SalesItemInventoryData inventory = JsonSerializer.Deserialize<SalesItemInventoryData>(inventoryJson) ??
                            throw new InvalidOperationException(Texts.LF("Linjen {0} mangler sine lagerdata", line.Name));
                        inventory.InstanceId = line.InstanceId;
                        change.InventoryItemData = Optional.ToOptional(inventory);
                        changed = true;
                    }
                }

                if (line.FixedGroup != old.FixedGroup || line.FixedAsOneLine != old.FixedAsOneLine ||
                    line.FixedGroupText != old.FixedGroupText || line.FixedGroupQuantity != old.FixedGroupQuantity)
                {
                    // Any change to a group field rebuilds the whole group from the line. With no
                    // group number, AsOneLine is false and Quantity is null, and missing text
                    // becomes an empty string.
                    change.FixedPriceGroup = Optional.ToOptional(new FixedPriceGroup
                    {
                        Number = line.FixedGroup,
                        AsOneLine = line.FixedGroup.HasValue && line.FixedAsOneLine,
                        GroupLineText = line.FixedGroupText ?? string.Empty,
                        Quantity = line.FixedGroup is null ? null : line.FixedGroupQuantity,
                    });
                    changed = true;
                }

                if (changed)
                {
                    updates.Add(change);
                }
            }

            // New lines get their position in the list as order.
            // The UUID is set on the line itself so the line can be found again
            // once Sapera has assigned it an id.
            int order = 0;
            List<OrderLineEdit> added = [];
            List<(OrderLineEdit Line, CreateSalesOrderQuoteItemModelUpdate Change)> items = [];
            // order counts every line of after, kept or new, so each new line's order is its
            // 1-based position in the list.
            foreach (OrderLineEdit old in after)
            {
                order++;
                if (old.Id is not null)
                {
                    continue;
                }

                // A line that already has a UUID keeps it. The UUID is the only key used to find
                // the line again after the update.
                old.Uuid ??= Guid.NewGuid();
                CreateSalesOrderQuoteItemModelUpdate change = await NewQuoteItemAsync(old, order, organizationalUnitId, actionCodes, quote);
                updates.Add(change);
                // items pairs each new line with its create update for the discount step. added
                // keeps the lines that need their ids back.
                items.Add((old, change));
                added.Add(old);
            }

            // Automatic discounts are requested only when the quote has a customer, and this
            // happens before the batch is sent.
            if (quote.CustomerId is int customerId)
            {
                await ApplyDiscountsAsync(customerId, items);
            }

            if (updates.Count == 0)
            {
                return;
            }

            // The update comes before the read-back, because new lines only have ids once the
            // batch is stored.
            await UpdateQuoteAsync(quoteId, updates);

            // If the quote cannot be read back, or a UUID is not found in it, the new line keeps a
            // null Id. A later save would then treat it as new again.
            if (added.Count > 0 && await FetchQuoteAsync(quoteId) is { } savedQuote)
            {
                foreach (OrderLineEdit line in added)
                {
                    OrderLineEdit? fromSapera = savedQuote.Lines.FirstOrDefault(it => it.Uuid == line.Uuid);
                    if (fromSapera is not null)
                    {
                        // Matched on the UUID, not on the position.
                        line.Id = fromSapera.Id;
                        // The inventory JSON comes from the stored line, so a later instance
                        // change on this line can reuse it.
                        line.InventoryJson = fromSapera.InventoryJson;
                        line.IsInstanceProduct = fromSapera.IsInstanceProduct;
                    }
                }
            }

            // The caller's before list is refilled in place with Copy of each edited line, which
            // makes it the baseline for the next save.
            before.Clear();
            before.AddRange(after.Select(it => it.Copy()));
        }

        /// <summary>
        /// Builds one new line, reading the product from Sapera.
        /// </summary>
        private async Task<CreateSalesOrderQuoteItemModelUpdate> NewQuoteItemAsync(OrderLineEdit line, int order, int organizationalUnitId,
            ActionCodeLookup actionCodes, OrderEdit quote)
        {
            // The product is read for the organizational unit. A missing product throws with the
            // line's name, so no create update is built for it.
            ProductInfo product = await _session.CallAsync(async (clients) =>
                (await ((IQualaraAppContainer)clients).Resolve<IProductApiServiceAsyncClient>().GetProductInfoAsync(new GetProductInfoRequest
                {
                    Id = line.ProductId,
                    OrganizationUnitId = Optional.ToOptional(organizationalUnitId),
                })).UnwrapValue().GetValueOrDefault(), "NewQuoteItemAsync") ?? throw new InvalidOperationException(Texts.LF("Produktet {0} findes ikke i Sapera", line.Name));

            // Missing financial data also throws. Its VAT rate is what drives the net price below.
            SalesItemFinancialData financial = await FinancialDataAsync(line, organizationalUnitId, quote.CustomerId) ??
                throw new InvalidOperationException(Texts.LF("Sapera gav ingen konti for {0}", line.Name));

            SalesItemInventoryData inventory = new()
            {
                ProductId = product.Id,
                VariantId = line.VariantId,
                InstanceId = line.InstanceId,
                ProductIdentifier = product.ProductIdentifier,
                ProductKind = product.Type,
                DisplayName = line.Name,
                CostPrice = product.CostPrice,
                IsFractionalQuantityAllowed = product.IsFractionalQuantityAllowed,
                IsCustomDisplayNameAllowed = product.AllowCustomDisplayName,
                IsProductInstanceRequired = product.IsInstanceRequired,
                IsPriceChangeAllowed = product.IsPriceChangeAllowed,
                IsUserDefinedPriceAllowed = product.IsUserDefinedPriceAllowed,
            };

            // A customer type price is only looked up for a plain product without a price of its own.
            // When one is found, it wins over the expected price.
            decimal? customerPrice = line.Price is null && line.VariantId is null && line.InstanceId is null && quote.CustomerId is not null ? await CustomerTypePriceAsync(quote.CustomerId.Value, line.ProductId, organizationalUnitId) : null;
            decimal gross = customerPrice ?? product.SalesPrice;
            decimal price;
            // Price is chosen in this order: a price on the line wins, then the expected price
            // when no customer price was found, and gross comes last.
            if (line.Price is decimal priceToUse)
            {
                price = priceToUse;
            }
            else
            {
                decimal? expected = customerPrice is null ? line.ExpectedPrice : null;
                if (expected is not null)
                {
                    price = expected.Value;
                }
                else
                {
                    decimal vatRate = financial.VatRate ?? 0;
                    // Gross is reduced only for a VAT-exempt line with a positive rate. For
                    // example, gross 125 at 25% gives 125 / 1.25 = 100.00, and 99.99 gives 79.992,
                    // which rounds to 79.99.
                    price = !line.IsExemptVat || vatRate <= 0 ? gross : Math.Round(gross / (1 + (vatRate / 100m)), 2);
                }
            }

            // Uuid is read with ! and must already be set, as SaveQuoteLinesAsync does first. Only
            // a price typed on the line is marked as changed by hand; expected and customer prices
            // are not.
            CreateSalesOrderQuoteItemModelUpdate item = new()
            {
                Uuid = Optional.ToOptional(line.Uuid!.Value),
                Order = Optional.ToOptional(order),
                Quantity = line.Quantity,
                Price = price,
                IsPriceChangedManually = Optional.ToOptional(line.Price is not null),
                ManualDiscountAmount = line.Discount ?? 0,
                IsExemptVat = Optional.ToOptional(line.IsExemptVat),
                InventoryItemData = inventory,
                FinancialData = financial,
                CauseReference = line.CauseReference is string cause ? Optional.ToOptional(cause) : null,
                PublicNoteSource = Blank(line.PublicNote) is string publicNote ? Optional.ToOptional(publicNote) : null,
                InternalNoteSource = Blank(line.InternalNote) is string internalNote ? Optional.ToOptional(internalNote) : null,
                StateId = line.StateId is int stateId ? Optional.ToOptional(stateId) : null,
            };

            // An action code brings its own account settings.
            if (line.ActionCodeId is not null)
            {
                // ItemId 0 only fills the holder object. The action code's account settings and
                // VAT flag override the line's own flag.
                ChangeSalesOrderItemModelUpdate settings = new() { ItemId = 0 };
                await SetActionCodeAsync(settings, line, organizationalUnitId, actionCodes, quote.ProductInstanceId, quote.IsExemptVat);
                item.ContraAccountSettings = settings.ContraAccountSettings;
                item.IsExemptVat = settings.IsExemptVat;
            }

            // The chosen price is written back to the line. That way the snapshot taken after
            // saving holds the price that was sent, and the next compare sees no price change.
            line.Price = price;
            return item;
        }
        /// <summary>
        /// Lets Sapera set the automatic discounts on the new lines.
        /// </summary>
        private async Task ApplyDiscountsAsync(int customerId, IReadOnlyList<(OrderLineEdit Line, CreateSalesOrderQuoteItemModelUpdate Change)> added)
        {
            // Only new lines without a discount and with positive quantity and price are sent for
            // calculation, so a discount the user typed is kept.
            List<(OrderLineEdit Line, CreateSalesOrderQuoteItemModelUpdate Change)> lines = added
                .Where(it => it.Line.Discount is null && it.Change.Quantity > 0 && it.Change.Price > 0).ToList();
            if (lines.Count == 0)
            {
                return;
            }

            DiscountCalculationResult result;
            try
            {
                result = await _session.CallAsync(async (clients) =>
                {
                    // The customer's group memberships and debtor category are read first, because
                    // the calculation request needs the group ids and the category name.
                    IList<MembershipEntity> groups = (await ((IQualaraAppContainer)clients).Resolve<IActorMembershipApiServiceAsyncClient>().GetActorGroupsMembershipsAsync(new GetActorGroupsMembershipsRequest { ActorId = customerId })).UnwrapValue();
                    DebtorCategory? debtorCategory = (await ((IQualaraAppContainer)clients).Resolve<IDebtorCategoryApiServiceAsyncClient>().GetActorDebtorCategoryAsync(new GetActorDebtorCategoryRequest { ActorId = customerId })).UnwrapValue().GetValueOrDefault();
                    // Group ids are made distinct, and the category name is sent only when it is
                    // not empty. Each line amount is quantity times price rounded to 2 decimals,
                    // the same figure used when reading the result.
                    return (await ((IQualaraAppContainer)clients).Resolve<IDiscountCalculationApiServiceAsyncClient>().GetDiscountCalculationAsync(new GetDiscountCalculationRequest
                    {
                        ActorId = Optional.ToOptional(customerId),
                        ActorGroupIds = groups.Select(it => it.Group.Id).Distinct().ToList(),
                        DebtorCategorySystemName = debtorCategory?.SystemName is string systemName && systemName.Length > 0 ? Optional.ToOptional(systemName) : null,
                        CalculationDate = DateTimeOffset.Now,
                        CalculationLines = lines.Select(it => new DiscountCalculationLine
                        {
                            DiscountProductInfo = new DiscountProductInfo { ProductId = it.Line.ProductId, VariantId = it.Line.VariantId, InstanceId = it.Line.InstanceId },
                            Amount = Math.Round(it.Change.Quantity * it.Change.Price, 2),
                            Quantity = it.Change.Quantity,
                            ExcludedAutomaticDiscountIds = [],
                            IncludedManualDiscountIds = [],
                        }).ToList(),
                    })).UnwrapValue();
                }, "ApplyDiscountsAsync");
            }
            catch (MisaviaRefusedException)
            {
                // This exception leaves every new line without an automatic discount, and the save
                // itself goes on.
                return;
            }

            // Results are paired with request lines by position. Zip stops at the shorter list,
            // and a null result list gives no pairs.
            foreach (((OrderLineEdit Line, CreateSalesOrderQuoteItemModelUpdate Change) it, DiscountCalculationLineResult discount) in lines.Zip(result.Lines ?? Array.Empty<DiscountCalculationLineResult>()))
            {
                // Only correctly calculated results are used; any other kind leaves the line's
                // discount unset.
                if (discount.AmountKind != DiscountAmountKind.CalculatedCorrectly)
                {
                    continue;
                }

                // The discount is the line amount minus the calculated amount. For example,
                // quantity 2 at 50 gives 100, and a calculated 90 gives a discount of 10.
                decimal amount = Math.Round(it.Change.Quantity * it.Change.Price, 2) - discount.CalculatedAmount;
                // A calculated amount equal to or above the line amount yields no discount.
                if (amount <= 0)
                {
                    continue;
                }

                // The amount is set on both the create update and the line, so the snapshot taken
                // after saving matches what was sent.
                it.Change.ManualDiscountAmount = amount;
                it.Line.Discount = amount;
            }
        }
    }
}
