using Qualara.Actors.Web.ServiceClients;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Container;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Reads and changes invoices at Sapera for this register.
///
/// Sapera calculates the prices: discounts come from its discount calculation
/// for the invoice's customer, and changes to the lines are sent to it as updates.
/// </summary>
public sealed partial class Invoices
{
    /// <summary>
    /// Discounts that can be applied to the invoice, with a flag for the ones
    /// the calculation applied to at least one of its lines.
    /// </summary>
    public async Task<IReadOnlyList<SaleDiscountChoice>> DiscountChoicesAsync(int invoiceId)
    {
        return await registerAccess.Session.CallAsync((async clients =>
        {
            // With no sets, the calculation uses the discount exclusions and inclusions already
            // stored on each line.
            var (_, calculated) = await CalculateDiscountsAsync(clients, invoiceId, sets: null);

            // A discount can show up on many lines, so choices are grouped by DiscountId and the
            // name and manual flag come from its first occurrence. A discount counts as applied
            // when any line has it among its applied discounts, not only the line it was first
            // found on.
            return calculated
                .SelectMany(it => it.Item2.AppliedDiscounts.Concat(it.Item2.AvailableDiscounts ?? []))
                .GroupBy(it => it.DiscountId)
                .Select(it => new SaleDiscountChoice(
                    it.Key,
                    it.First().DisplayName,
                    it.First().IsManual,
                    calculated.Any(line => line.Item2.AppliedDiscounts.Any(discount => discount.DiscountId == it.Key))))
                .OrderBy(it => it.Name, StringComparer.CurrentCulture)
                .ToList<SaleDiscountChoice>();
        }), nameof(DiscountChoicesAsync));
    }

    /// <summary>Switches one of the invoice's discounts on or off for its lines, as DiscountItemAsync works it
    /// out, and saves the lines.</summary>
    public async Task ToggleDiscountAsync(int invoiceId, int discountId)
    {
        var updates = await registerAccess.Session.CallAsync(
            clients => DiscountItemAsync(clients, invoiceId, discountId), nameof(ToggleDiscountAsync));
        await UpdateLinesAsync(invoiceId, updates);
    }

    /// <summary>
    /// Sapera's calculation of the invoice's lines without changing the invoice.
    /// </summary>
    private static async Task<(Invoice Invoice, IReadOnlyList<(InvoiceItem Item1, DiscountCalculationLineResult Item2)> Lines)> CalculateDiscountsAsync(IAppContainer clients, int invoiceId, Func<int, (List<int>? Exclusions, List<int>? Inclusions)?>? sets)
    {
        // The invoice must still exist at Sapera; a missing one ends the call with an error the
        // user can read.
        Invoice invoice =
            (await clients.Resolve<IInvoiceApiServiceAsyncClient>().GetInvoiceAsync(new GetInvoiceRequest
            {
                Id = invoiceId,
                PropertiesToLoad = InvoiceProperties.InvoiceItems.ToOptional()
            })).UnwrapValue().GetValueOrDefault()
            ?? throw new InvalidOperationException(Texts.L("Fakturaen findes ikke længere i Sapera"));
        // Only lines with inventory data are sent for calculation, since the product, variant and
        // instance ids are read from it; text lines and similar items never get discounts here.
        List<InvoiceItem> items = (invoice.InvoiceItems ?? [])
            .Where(it => it.InventoryItemData != null)
            .ToList();
        // Without a customer actor or any product line there is nothing to calculate, so the
        // invoice comes back with no lines instead of calling Sapera.
        if (invoice.Customer?.ActorId is not { } customerId || items.Count == 0)
        {
            return (invoice, []);
        }

        // A missing debtor category is allowed; an empty system name is then sent as no category
        // at all.
        DebtorCategory? category = (await clients.Resolve<IDebtorCategoryApiServiceAsyncClient>()
            .GetActorDebtorCategoryAsync(new GetActorDebtorCategoryRequest
            {
                ActorId = customerId,
                OrganizationalUnitId = invoice.OrganizationalUnitId.ToOptional(),
            })).UnwrapValue().GetValueOrDefault();

        var membershipGroups = (await clients.Resolve<IActorMembershipApiServiceAsyncClient>()
            .GetActorGroupsMembershipsAsync(new GetActorGroupsMembershipsRequest
            {
                ActorId = customerId,
            })).UnwrapValue();

        // When sets gives values for a line, its exclusions and inclusions replace the ones stored
        // on the invoice item, which lets a caller test a choice without saving it. A null result
        // for a line, or null sets, keeps the stored lists.
        var calculated = await clients.Resolve<IDiscountCalculationApiServiceAsyncClient>()
            .GetDiscountCalculationAsync(new GetDiscountCalculationRequest
            {
                ActorId = customerId.ToOptional(),
                ActorGroupIds = [.. membershipGroups.Select(it => it.Group.Id).Distinct()],
                DebtorCategorySystemName = category?.SystemName is { Length: > 0 } system ? system.ToOptional() : null,
                CalculationDate = invoice.InvoiceDate ?? DateTimeOffset.Now,
                CalculationLines = items
                    .Select(it => new DiscountCalculationLine
                    {
                        DiscountProductInfo = new DiscountProductInfo
                        {
                            ProductId = it.InventoryItemData.ProductId,
                            VariantId = it.InventoryItemData.VariantId,
                            InstanceId = it.InventoryItemData.InstanceId
                        },
                        Amount = Math.Round(it.Quantity * it.Price, 2),
                        Quantity = it.Quantity,
                        ExcludedAutomaticDiscountIds = sets?.Invoke(it.Id)?.Exclusions
                            ?? (it.ExcludedAutomaticDiscounts ?? [])
                                .Select(discount => discount.DiscountId).ToList(),
                        IncludedManualDiscountIds = sets?.Invoke(it.Id)?.Inclusions
                            ?? (it.IncludedManualDiscounts ?? [])
                                .Select(discount => discount.DiscountId).ToList(),
                    })
                    .ToList(),
            });

        var lines = calculated.UnwrapValue().Lines ?? Array.Empty<DiscountCalculationLineResult>();
        // Zip pairs each sent item with the result at the same index, so this relies on Sapera
        // returning one result per calculation line in the order sent; extra lines on either side
        // are dropped.
        return (invoice, items.Zip(lines)
            .ToList<(InvoiceItem Item1, DiscountCalculationLineResult Item2)>());
    }

    /// <summary>
    /// Gives the chosen lines one fixed amount at Sapera, shown as one line
    /// with the given text when <paramref name="asOneLine"/> is set.
    /// </summary>
    public Task SetFixedPriceAsync(int invoiceId, IReadOnlyList<InvoiceLine> chosen, decimal fixedAmount, bool asOneLine, string? text)
    {
        // These checks run before anything is sent, so a rejected request leaves the invoice
        // unchanged.
        if (chosen.Count == 0)
        {
            throw new InvalidOperationException(Texts.L("Vælg de linjer, den faste pris skal gælde for."));
        }
        if (fixedAmount <= 0)
        {
            throw new InvalidOperationException(Texts.L("Den faste pris skal være over 0."));
        }
        if (asOneLine && string.IsNullOrWhiteSpace(text))
        {
            throw new InvalidOperationException(Texts.L("Skriv linjens tekst, når den faste pris vises som én linje."));
        }

        return UpdateLinesAsync(invoiceId, new SetInvoiceItemsFixedPriceModelUpdate
        {
            ItemUniqueIds = chosen.Select(it => it.Uuid).ToList(),
            FixedAmount = fixedAmount,
            AsOneLine = asOneLine,
            GroupLineText = new Qualara.Core.Contract.Api.Optional<string>
            {
                Value = asOneLine ? text!.Trim() : null,
            },
        });
    }

    /// <summary>Takes the lines of one fixed price group out of their fixed price.</summary>
    public Task RemoveFixedPriceAsync(int invoiceId, IReadOnlyList<InvoiceLine> lines, int group)
        => UpdateLinesAsync(invoiceId, lines.Where(it => it.FixedGroup == group).Select(it =>
            (IModelUpdateContract<InvoiceModificationContext>)new ChangeInvoiceItemModelUpdate
            {
                // Each line of the group is sent with no fixed price group and its manual discount
                // set to 0, so the amount the fixed price gave it does not stay behind as a
                // discount.
                ItemId = it.Id,
                FixedPriceGroup = new Qualara.Core.Contract.Api.Optional<FixedPriceGroup?> { Value = null },
                ManualDiscountAmount = 0m.ToOptional(),
            }).ToList());

    /// <summary>Moves a line one step up (-1) or down (1).</summary>
    public Task MoveLineAsync(int invoiceId, IReadOnlyList<InvoiceLine> lines, InvoiceLine line, int step)
    {
        // The swap is done on a copy so the caller's list keeps its order until Sapera has saved
        // the new one.
        var items = lines.ToList();
        var index = items.FindIndex(it => it.Id == line.Id);
        var target = index + step;
        // A move past the first or last line, or of a line not in the list, does nothing and sends
        // no update.
        if (index < 0 || target < 0 || target >= items.Count)
        {
            return Task.CompletedTask;
        }

        (items[index], items[target]) = (items[target], items[index]);

        // Lists every line with its new place
        return UpdateLinesAsync(invoiceId, new SetInvoiceItemsOrderModelUpdate
        {
            Orders = items.Select((it, index) => new ItemIdToOrder
            {
                ItemId = it.Id,
                Order = index + 1,
            }).ToList(),
        });
    }

    /// <summary>Deletes a line from the invoice.</summary>
    public Task DeleteLineAsync(int invoiceId, int lineId)
        => UpdateLinesAsync(invoiceId, new DeleteInvoiceItemsModelUpdate
        {
            IdsToDelete = [lineId]
        });

    /// <summary>
    /// Sends one change of the invoice to Sapera (<c>UpdateInvoice</c>).
    /// </summary>
    private Task UpdateLinesAsync(int invoiceId, IModelUpdateContract<InvoiceModificationContext> update)
        => UpdateLinesAsync(invoiceId, [update]);

    /// <summary>
    /// Sends the changes of the invoice to Sapera (<c>UpdateInvoice</c>).
    /// </summary>
    private async Task UpdateLinesAsync(int invoiceId, List<IModelUpdateContract<InvoiceModificationContext>> updates)
    {
        // All updates go in one UpdateInvoice command, so they are saved together or not at all.
        // Any result code other than Success is turned into an exception that shows the code.
        UpdateInvoiceResult result = await registerAccess.Session.CallAsync(async clients =>
            (await clients.Resolve<IInvoiceApiServiceAsyncClient>().UpdateInvoiceAsync(new UpdateInvoiceCommand
            {
                EntityId = invoiceId,
                ModelUpdates = updates,
            })).UnwrapValue(),
            nameof(UpdateLinesAsync));

        if (result.Code is not UpdateInvoiceResultCode.Success)
        {
            throw new InvalidOperationException(Texts.LF("Sapera gemte ikke fakturaen: {0}", result.Code));
        }
    }

    /// <summary>Opens a new draft invoice at Sapera for the customer (<c>CreateInvoiceAndReserve</c>).</summary>
    public async Task<int> CreateDraftAsync(int customerId)
    {
        // A fresh unique id is sent with each call, and the draft is created for this register's
        // organizational unit before the customer is set.
        CreateInvoiceResult result = await registerAccess.Session.CallAsync(async clients =>
            (await clients.Resolve<IInvoiceApiServiceAsyncClient>().CreateInvoiceAndReserveAsync(new CreateInvoiceAndReserveCommand
            {
                OrganizationalUnitId = registerAccess.OrganizationalUnitId.ToOptional(),
                UniqueId = Guid.NewGuid().ToOptional(),
                ModelUpdates = [],
            })).UnwrapValue(),
            nameof(CreateDraftAsync));
        if (result.Code is not CreateInvoiceResultCode.Success || result.Invoice is not { } reference)
        {
            throw new InvalidOperationException(Texts.LF("Sapera oprettede ikke fakturaen: {0}", result.Code));
        }

        // The customer is set in a second call. If that call fails, the draft already exists at
        // Sapera without the customer.
        await ChangeCustomerAsync(reference.InvoiceId, customerId);
        return reference.InvoiceId;
    }

    /// <summary>Makes a copy of the invoice with its lines (<c>CopyInvoice</c>) and returns it.</summary>
    public async Task<int> CopyAsync(int invoiceId)
    {
        CopyInvoiceResult result = await registerAccess.Session.CallAsync(async clients =>
            (await clients.Resolve<IInvoiceApiServiceAsyncClient>().CopyInvoiceAsync(new CopyInvoiceCommand
            {
                InvoiceId = invoiceId,
            })).UnwrapValue(),
            nameof(CopyAsync));
        // A failed code or a missing reference is reported as the products not being reservable in
        // stock.
        if (result.Code is not CopyInvoiceResultCode.Success || result.Invoice is not { } reference)
        {
            throw new InvalidOperationException(Texts.L("Sapera kunne ikke kopiere fakturaen, da produkterne ikke kunne reserveres på lager."));
        }

        return reference.InvoiceId;
    }

    /// <summary>
    /// Creates a credit note for the invoice, books it and returns a copy of the invoice.
    /// If the credit note is not booked, it stays a draft and no copy is made.
    /// </summary>
    public async Task<int> CreditAndCopyAsync(int invoiceId, bool useOriginalAppendix, DateTimeOffset? invoiceDate)
    {
        // The order matters: the copy is only made once the credit note is booked, so a failed
        // booking never leaves a copy next to an unbooked credit note.
        int creditNoteId = await CreateCreditNoteAsync(invoiceId, useOriginalAppendix, invoiceDate);
        // A non-null result is the reason the booking failed; the credit note then stays as a
        // draft.
        string? failure = await BookAsync(creditNoteId);
        if (failure is not null)
        {
            throw new InvalidOperationException(Texts.LF("Kreditnotaen er oprettet som kladde, men blev ikke bogført: {0}", failure));
        }

        return await CopyAsync(invoiceId);
    }
}
