/*
 * Runs the purchasing and quote operations against the Sapera services: it edits purchase invoice
 * and purchase order lines and headers, works out restock suggestions with their supplier and
 * price, finds supplier draft orders, creates restock orders, moves orders through approval and
 * flow steps, and prepares and sends quote emails. Every server call goes through
 * access.Session.CallAsync, which resolves the API client inside the call and is given a caller
 * name. Each update wraps a single model update in an update command for one entity id. Failures
 * reach the caller in two ways: most methods throw InvalidOperationException with a localized
 * text, while the approval, flow and ordering methods catch a refusal and return its first line
 * instead.
 */
using System.Text.Json;
using System.Diagnostics.CodeAnalysis;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed partial class Documents
{
    /// <summary>Sletter en varelinje på købsfakturaen.</summary>
    public Task DeletePurchaseInvoiceLineAsync(int invoiceId, int lineId)
        => UpdatePurchaseInvoiceAsync(invoiceId, new DeletePurchaseInvoiceItemsModelUpdate { IdsToDelete = new[] { lineId } });

    /// <summary>
    /// Sends one model update for the invoice. Unlike the purchase order path, it checks the result
    /// code, and any code other than Success becomes an InvalidOperationException that carries the
    /// code.
    /// </summary>
    private async Task UpdatePurchaseInvoiceAsync(int invoiceId, IModelUpdateContract<PurchaseInvoice> update)
    {
        var result = await access.Session.CallAsync(
            async clients => (await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>()
                    .UpdatePurchaseInvoiceAsync(new UpdatePurchaseInvoiceCommand
                    {
                        EntityId = invoiceId,
                        ModelUpdates = new List<IModelUpdateContract<PurchaseInvoice>> { update },
                    }))
                .UnwrapValue(),
            caller: "UpdatePurchaseInvoiceAsync");

        if (result.Code != UpdatePurchaseInvoiceResultCode.Success)
            throw new InvalidOperationException(
                Store.Localization.Texts.LF("Sapera gemte ikke købsfakturaen: {0}", result.Code));
    }

    /// <summary>Genbeholdning mod minimum — og prisen den købes til.</summary>
    public async Task<IReadOnlyList<RestockSuggestion>> RestockSuggestionsAsync(int? supplierId)
        => await access.Session.CallAsync(clients => FetchRestockSuggestionsAsync(clients, supplierId), caller: "RestockSuggestionsAsync");

    /// <summary>
    /// Turns one restock row into a suggestion. It first picks the supplier, then the cost price,
    /// as a chain of fallbacks that ends at 0.
    /// </summary>
    private static RestockSuggestion Suggestion(RestockProductInfoForPurchase it, int? supplierId)
    {
        // A null supplier list is treated as empty, so the lookups below find nothing instead of
        // failing.
        var suppliers = it.Suppliers ?? new List<ProductSupplierDescriptor>();
        // Man indkøber hos den leverandør, der ønskes — også når varen
        // endnu ikke er registreret hos netop den. Stammen findes kun,
        // når der intet bestemt er spurgt.
        var supplier = supplierId is { } asked
            ? suppliers.FirstOrDefault(candidate => candidate.ActorId == asked)
                ?? new ProductSupplierDescriptor { ActorId = asked }
            : suppliers.OrderBy(candidate => candidate.IsMain ? 0 : 1).FirstOrDefault();
        // supplierOf is null only when no supplier was asked for and the product lists none. Such
        // a suggestion carries no SupplierId, and CreateRestockOrdersAsync skips it.
        var supplierOf = supplier?.ActorId;
        // Varianten har helst sin egen pris hos leverandøren; ellers varens.
        var price = suppliers.FirstOrDefault(candidate => candidate.ActorId == supplierOf
                && candidate.VariantId != null && candidate.VariantId == it.VariantId)?.CostPrice
            ?? (it.VariantId != null ? it.VariantCostPrice : null)
            ?? suppliers.FirstOrDefault(candidate =>
                candidate.ActorId == supplierOf && candidate.VariantId == null)?.CostPrice
            ?? it.ProductCostPrice
            ?? 0m;
        // Worked example: asked supplier 7, suppliers [{Actor 3, IsMain}, {Actor 7, no variant,
        // CostPrice 40}], variant 12 with no VariantCostPrice, ProductCostPrice 50. Supplier 7's
        // entry is chosen, there is no variant-specific entry, the variant price is null, and the
        // product-level entry gives 40. If VariantCostPrice were 45, it would win over 40.
        return new RestockSuggestion(it.ProductId, it.VariantId, it.DisplayName, it.ProductIdentifier,
            it.StockCount, it.OrderedQuantity, it.ReservedQuantity,
            it.PurchaseMinQuantity, it.PurchaseMaxQuantity, it.RecommendedQuantity, price)
        { SupplierId = supplierOf, SupplierName = supplier?.ActorText };
    }

    /// <summary>Kladde-indkøbsordrer pr. leverandør i den aktuelle
    /// organisatoriske enhed, nyeste først.</summary>
    public async Task<IReadOnlyDictionary<int, IReadOnlyList<RelatedDocument>>> SupplierDraftOrdersAsync(IReadOnlyList<int> supplierIds)
    {
        // The unit is read once, before the call, so every supplier query uses the same
        // organizational unit.
        var unit = access.OrganizationalUnitId;
        return await access.Session.CallAsync(async clients =>
        {
            var result = new Dictionary<int, IReadOnlyList<RelatedDocument>>();
            // Distinct makes duplicate ids in the input cost only one request each.
            foreach (var supplierId in supplierIds.Distinct())
            {
                // Only the first page of ten drafts is fetched per supplier. The newest-first
                // ordering below sorts just those ten.
                var orders = (await clients.Resolve<IPurchaseOrderApiServiceAsyncClient>()
                    .GetPurchaseOrdersPageAsync(new GetPurchaseOrdersPageRequest
                    {
                        Offset = 0, Count = 10, PropertiesToLoad = PurchaseOrderProperties.Basic,
                        SupplierActorId = supplierId,
                        OrganizationalUnitIds = new List<int> { unit },
                        PurchaseOrderStates = new List<PurchaseOrderState> { PurchaseOrderState.Draft },
                    })).UnwrapValue().Entries;
                // De nyeste først.
                var open = orders.OrderByDescending(it => it.CreatedInfo?.ModifiedAt)
                    .Select(it => new RelatedDocument(Id: it.Id,
                        Text: it.SupplierReference is { Length: > 0 }
                            ? Store.Localization.Texts.LF("Kladde {0} · {1}", it.Identifier, it.SupplierReference)
                            : Store.Localization.Texts.LF("Kladde {0}", it.Identifier)))
                    .ToList();
                // Suppliers with no drafts get no key at all, so callers must expect a missing
                // entry rather than an empty list.
                if (open.Count > 0) result[supplierId] = open;
            }
            return result;
        }, caller: nameof(SupplierDraftOrdersAsync));
    }

    /// <summary>Opretter én kladde-indkøbsordre pr. leverandør. Returnerer
    /// ordrernes id'er.</summary>
    public async Task<IReadOnlyList<int>> CreateRestockOrdersAsync(IReadOnlyList<(RestockSuggestion Item, decimal Quantity)> chosen,
        IReadOnlyDictionary<int, int>? targets = null)
    {
        // Collects one id per supplier group, including reused draft ids, in the order the groups
        // first appear in the input.
        var orders = new List<int>();
        // Rows without a supplier, and rows whose quantity is zero or negative, are dropped before
        // grouping, so they create no order and no line.
        foreach (var supplier in chosen.Where(it => it.Item.SupplierId != null && it.Quantity > 0)
            .GroupBy(it => it.Item.SupplierId!.Value))
        {
            // Er der angivet en kladde til leverandøren, fyldes den — ikke en ny.
            var orderId = targets?.GetValueOrDefault(supplier.Key) is > 0 and var kept
                ? kept
                : await CreatePurchaseOrderAsync(supplier.Key, supplier.First().Item.SupplierName ?? "");
            // Lines are added one call at a time, and each call looks the product up again. If a
            // call fails partway, the orders and lines already made stay on the server.
            foreach (var (item, quantity) in supplier)
                await AddPurchaseOrderLineAsync(orderId, item.ProductId, item.VariantId, item.Name, quantity, item.CostPrice);
            // The order id is added after all its lines, so a supplier whose lines failed does not
            // appear in the returned list.
            orders.Add(orderId);
        }
        return orders;
    }

    /// <summary>Tilføjer en varelinje på en kladde-indkøbsordre. Uden
    /// angivet pris bruges varens kostpris fra Sapera.</summary>
    public async Task AddPurchaseOrderLineAsync(int orderId, int productId, int? variantId, string name, decimal quantity, decimal? price = null)
    {
        // Looks the product up in the current organizational unit and takes the first result. An
        // empty result throws before anything is written to the order.
        var product = (await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IProductApiServiceAsyncClient>().GetProductInfosAsync(
                new GetProductInfosRequest { Ids = new List<int> { productId }, OrganizationUnitId = access.OrganizationalUnitId })).UnwrapValue(),
            caller: nameof(AddPurchaseOrderLineAsync))).ToList().FirstOrDefault()
            ?? throw new InvalidOperationException(Store.Localization.Texts.L("Produktet findes ikke i Sapera."));
        // Each call gets a fresh Uuid, so calling twice with the same product adds two separate
        // lines rather than merging them.
        await UpdatePurchaseOrderAsync(orderId, new CreatePurchaseOrderItemModelUpdate
        {
            Uuid = Guid.NewGuid(),
            Quantity = quantity,
            Price = price ?? product.CostPrice ?? 0m,
            InventoryItemData = new PurchaseItemInventoryData
            {
                ProductId = product.Id,
                VariantId = variantId,
                ProductIdentifier = product.ProductIdentifier,
                DisplayName = name,
                ProductKind = product.Type,
                IsFractionalQuantityAllowed = product.IsFractionalQuantityAllowed,
                IsPriceChangeAllowed = true,
                InstanceRequirement = product.InstanceRequirementOnPurchase,
                IsProductInstanceRequired = product.IsInstanceRequired
            }
        });
    }

    /// <summary>Gemmer de felter på kladden, der er ændret: antal, pris og
    /// linjebemærkning, plus afvigende udsalgspris — den sættes også på
    /// varen, når det vælges.</summary>
    public async Task SavePurchaseOrderLineAsync(int orderId, DocumentLine before,
        decimal quantity, decimal price, string? remark = null, decimal? salesPrice = null,
        bool updateProduct = false)
    {
        // A blank or whitespace-only remark is normalised to null, and any other remark is
        // trimmed, before it is compared with the stored one.
        remark = string.IsNullOrWhiteSpace(remark) ? null : remark.Trim();
        var remarkChanged = remark != before.Remark;
        // A null salesPrice means "not edited", so this method can set a sales price but never
        // clears it.
        var salesPriceChanged = salesPrice != null && salesPrice != before.SalesPrice;
        // With nothing changed, no request is sent at all.
        if (quantity == before.Quantity && price == before.Price
            && !remarkChanged && !salesPriceChanged)
            return;
        // Only changed fields are filled, and unchanged ones stay null. For example, quantity 5→5
        // and price 10→12 sends just Price = 12. Remark and SalesPrice are wrapped in Optional, so
        // a remark cleared to null is still sent as a value.
        await UpdatePurchaseOrderAsync(orderId, new ChangePurchaseOrderItemModelUpdate
        {
            ItemId = before.Id,
            Quantity = quantity != before.Quantity ? quantity : null,
            Price = price != before.Price ? price : null,
            Remark = remarkChanged ? new Optional<string?> { Value = remark } : null,
            SalesPrice = salesPriceChanged
                ? new Optional<decimal?> { Value = salesPrice } : null,
            UpdateProductSalesPrice = salesPriceChanged && updateProduct ? true : null
        });
    }

    /// <summary>Fjerner en varelinje fra en kladde-indkøbsordre.</summary>
    public Task DeletePurchaseOrderLineAsync(int orderId, int lineId)
        => UpdatePurchaseOrderAsync(orderId, new DeletePurchaseOrderItemsModelUpdate
        {
            IdsToDelete = [lineId]
        });

    /// <summary>Gemmer de redigerbare hoved-felter på en indkøbsordre:
    /// leverandørens reference, emne og ordredato. Sendes kun de felter, der
    /// faktisk er ændret.</summary>
    public async Task SavePurchaseOrderHeadAsync(int orderId, PurchaseOrderHead before, PurchaseOrderHead after)
    {
        // Collects all changed header fields into a single update, so one request covers them.
        var update = new ChangePurchaseOrderModelUpdate();
        var changed = false;
        // Both sides go through TrimOrNull before comparing, so only a difference after that
        // normalisation counts as a change. The stored value is the normalised one.
        if (TrimOrNull(after.SupplierReference) != TrimOrNull(before.SupplierReference))
        {
            update.SupplierReference = new Optional<string?> { Value = TrimOrNull(after.SupplierReference) };
            changed = true;
        }
        if (TrimOrNull(after.Subject) != TrimOrNull(before.Subject))
        {
            update.Subject = new Optional<string?> { Value = TrimOrNull(after.Subject) };
            changed = true;
        }
        if (after.OrderedDate != before.OrderedDate)
        {
            update.OrderedDate = new Optional<DateTimeOffset?> { Value = after.OrderedDate };
            changed = true;
        }
        // When no field differs, nothing is sent.
        if (changed) await UpdatePurchaseOrderAsync(orderId, update);
    }

    /// <summary>
    /// Sends one model update for the order. The unwrapped result is not inspected further.
    /// </summary>
    private async Task UpdatePurchaseOrderAsync(int orderId, IModelUpdateContract<PurchaseOrder> update)
        => await access.Session.CallAsync(
            async clients => (await clients.Resolve<IPurchaseOrderApiServiceAsyncClient>()
                    .UpdatePurchaseOrderAsync(new UpdatePurchaseOrderCommand
                    {
                        EntityId = orderId,
                        ModelUpdates = new List<IModelUpdateContract<PurchaseOrder>> { update }
                    }))
                .UnwrapValue(),
            caller: nameof(UpdatePurchaseOrderAsync));

    /// <summary>Kører et godkendelsestrin på indkøbsordren. Returnerer null
    /// ved succes, ellers meldingen.</summary>
    public async Task<string?> PurchaseOrderApprovalAsync(int id, PurchaseOrderApproval step)
    {
        // Only the refusal exception below is turned into a message. Any other exception,
        // including the one for an unknown step, reaches the caller.
        try
        {
            await access.Session.CallAsync(async clients =>
            {
                var api = clients.Resolve<IPurchaseOrderApiServiceAsyncClient>();
                // The switch must yield a value because the lambda passed to CallAsync returns the
                // unwrapped result. The result itself is ignored.
                return step switch
                {
                    PurchaseOrderApproval.Request =>
                        (await api.RequestApprovalOnPurchaseOrderAsync(new RequestApprovalOnPurchaseOrderCommand { PurchaseOrderId = id })).UnwrapValue(),
                    PurchaseOrderApproval.Approve =>
                        (await api.ApprovePurchaseOrderAsync(new ApprovePurchaseOrderCommand { PurchaseOrderId = id })).UnwrapValue(),
                    PurchaseOrderApproval.Reject =>
                        (await api.RejectPurchaseOrderAsync(new RejectPurchaseOrderCommand { PurchaseOrderId = id })).UnwrapValue(),
                    _ => throw ExhaustiveMatch.Failed(step),
                };
            }, caller: nameof(PurchaseOrderApprovalAsync));
            // A null return means the step was carried out.
            return null;
        }
        catch (Qualara.PointOfSale.OfflinePos.JalbeZa.MisaviaRefusedException ex)
        {
            // Kun meldingens første linje vises.
            return ex.Message.Split('\n')[0];
        }
    }

    /// <summary>Kører et trin i indkøbsordrens flow. Returnerer null ved
    /// succes, ellers meldingen.</summary>
    public async Task<string?> PurchaseOrderStepAsync(int id, PurchaseOrderStep step)
    {
        // Works like PurchaseOrderApprovalAsync, but for the discard, back-to-draft and complete
        // steps.
        try
        {
            await access.Session.CallAsync(async clients =>
            {
                var api = clients.Resolve<IPurchaseOrderApiServiceAsyncClient>();
                return step switch
                {
                    PurchaseOrderStep.Discard =>
                        (await api.DiscardPurchaseOrderAsync(new DiscardPurchaseOrderCommand { PurchaseOrderId = id })).UnwrapValue(),
                    PurchaseOrderStep.BackToDraft =>
                        (await api.MovePurchaseOrderToDraftAsync(new MovePurchaseOrderToDraftCommand { PurchaseOrderId = id })).UnwrapValue(),
                    PurchaseOrderStep.Complete =>
                        (await api.MarkPurchaseOrderCompletedAsync(new MarkPurchaseOrderCompletedCommand { PurchaseOrderId = id })).UnwrapValue(),
                    _ => throw ExhaustiveMatch.Failed(step),
                };
            }, caller: nameof(PurchaseOrderStepAsync));
            return null;
        }
        catch (Qualara.PointOfSale.OfflinePos.JalbeZa.MisaviaRefusedException ex)
        {
            // Kun meldingens første linje vises.
            return ex.Message.Split('\n')[0];
        }
    }

    /// <summary>Sender indkøbsordren til leverandøren.</summary>
    public async Task<string?> OrderPurchaseOrderAsync(int id)
    {
        // Returns null on success and the refusal's first line otherwise, like the step methods.
        try
        {
            await access.Session.CallAsync(async clients =>
                (await clients.Resolve<IPurchaseOrderApiServiceAsyncClient>()
                    .OrderPurchaseOrderAsync(new OrderPurchaseOrder { PurchaseOrderId = id })).UnwrapValue(),
                caller: nameof(OrderPurchaseOrderAsync));
            return null;
        }
        catch (Qualara.PointOfSale.OfflinePos.JalbeZa.MisaviaRefusedException ex)
        {
            // Kun meldingens første linje vises.
            return ex.Message.Split('\n')[0];
        }
    }

    /// <summary>Forhåndsudfyldt mailformular til et tilbud fra Sapera.</summary>
    public async Task<InvoiceEmail> QuoteEmailAsync(int quoteId)
    {
        // Fetches the server's prefilled email form for the quote report.
        var form = await access.Session.CallAsync(
            async clients => (await clients.Resolve<ISalesOrderQuoteApiServiceAsyncClient>()
                    .GetSalesOrderQuoteReportEmailFormAsync(new GetSalesOrderQuoteReportEmailFormRequest
                    {
                        SourceEntityId = quoteId
                    }))
                .UnwrapValue(),
            caller: nameof(QuoteEmailAsync));
        // Joins the recipient addresses with ", " and skips blank ones. A missing list gives an
        // empty string, and a missing subject or body becomes "".
        var to = string.Join(", ", (form.To ?? new List<PrefixedEmailAndName>())
            .Select(it => it.Email).Where(it => !string.IsNullOrWhiteSpace(it)));
        return new InvoiceEmail(to, form.Subject ?? "", form.Body ?? "");
    }

    /// <summary>Sender tilbuddet pr. mail. Ved afvisning kastes en
    /// læsbar melding.</summary>
    public async Task SendQuoteEmailAsync(int quoteId, InvoiceEmail email)
    {
        var to = email.To.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            .Select(it => new EmailAndName(it, it)).ToList();
        // Checked before any server call, so a blank recipient field never reaches Sapera.
        if (to.Count == 0)
            throw new InvalidOperationException(Store.Localization.Texts.L("Angiv en modtager."));
        // A refusal is read from result.Error below; a non-blank error is rethrown as
        // InvalidOperationException with the server's text.
        var result = await access.Session.CallAsync(
            async clients => (await clients.Resolve<ISalesOrderQuoteApiServiceAsyncClient>()
                    .SendSalesOrderQuoteReportByEmailAsync(new SendSalesOrderQuoteReportByEmailCommand
                    {
                        EntityId = quoteId, To = to, Subject = email.Subject, Body = email.Body
                    }))
                .UnwrapValue(),
            caller: nameof(SendQuoteEmailAsync));
        // Afvisningen kommer som et resultat, ikke som en undtagelse.
        if (!string.IsNullOrWhiteSpace(result.Error)) throw new InvalidOperationException(result.Error!);
    }
}
