/*
 * Checks a purchase invoice against a fixed series of rules before asking the server to process
 * it, and finds which undelivered lines would drive stock negative before a delivery date. Both
 * methods run inside one remote session call, resolve their service clients from it, and each
 * reloads the invoice with its item lines instead of sharing state. The processing check returns
 * at the first rule that fails, so later rules run only when all earlier ones pass. Processing is
 * requested only after every rule has passed.
 */
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Container;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using ApiOptional = Qualara.Core.Contract.Api.Optional;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed partial class Documents
{
    /// <summary>
    /// The first readable problem of a purchase invoice (lines without serial numbers,
    /// total mismatch, unbookable products, supplier reference already used); when there is
    /// none, the invoice is processed and null is returned. Each problem carries its ready-made message.
    /// </summary>
    public async Task<InvoiceProcessCheck?> CheckInvoiceForProcessingAsync(int invoiceId, bool duplicateAccepted)
        => await access.Session.CallAsync(async clients =>
        {
            // Kept in a variable because the same client serves the duplicate lookup and the final
            // processing call.
            var purchaseInvoices = clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>();
            var invoiceResponse = await purchaseInvoices
                .GetPurchaseInvoiceAsync(new GetPurchaseInvoiceRequest
                {
                    Id = invoiceId,
                    PropertiesToLoad = PurchaseInvoiceProperties.Items,
                });
            // A vanished invoice throws instead of returning a check result, so the caller sees a
            // failure rather than a message.
            var invoice = invoiceResponse.UnwrapValue().GetValueOrDefault()
                ?? throw new InvalidOperationException(Texts.L("Købsfakturaen findes ikke længere i Sapera."));
            var lines = invoice.PurchaseInvoiceItems ?? [];
            if (lines.Count == 0)
            {
                // A null item list was turned into an empty one above, so it also lands here as a
                // blocking message.
                return new InvoiceProcessCheck(Texts.L("Fakturaen har ingen linjer."));
            }

            // Serialized lines need their serial numbers on the same invoice.
            var missingSerial = lines
                .Where(it => it.InventoryItemData.InstanceId is null && it.InventoryItemData.InstanceRequirement == InstanceRequirementOnPurchaseKind.OneInstancePerLine)
                .Select(it => it.InventoryItemData.DisplayName)
                .ToList();
            // Every offending line is named in one message; two such lines give both names joined
            // by a comma.
            if (missingSerial.Count > 0)
            {
                return new InvoiceProcessCheck(Texts.LF("Linjer mangler serienumre: {0}", string.Join(", ", missingSerial)));
            }

            // An incomplete scan must not process silently; the operator decides.
            if (invoice.TotalAmount != invoice.ExpectedTotal)
            {
                // The amounts are compared exactly, and the message shows both with two decimals
                // as a blocking result in the first argument.
                return new InvoiceProcessCheck(Texts.LF(
                    "Fakturaens total {0:N2} stemmer ikke med forventet bruttobeløb {1:N2}.",
                    invoice.TotalAmount, invoice.ExpectedTotal));
            }

            // Unlike the serial check, a line with no item data is tolerated here and contributes
            // an empty name.
            var nonBookable = lines
                .Where(it => it.ProductCannotBeBooked)
                .Select(it => it.InventoryItemData?.DisplayName ?? "")
                .ToList();
            if (nonBookable.Count > 0)
            {
                return new InvoiceProcessCheck(Texts.LF("Produkterne kan ikke bogføres endnu: {0}", string.Join(", ", nonBookable)));
            }

            // The duplicate lookup is skipped, going straight to processing, when the caller has
            // already accepted a duplicate, the reference is blank, or the supplier has no actor
            // id.
            if (!duplicateAccepted && !string.IsNullOrWhiteSpace(invoice.SupplierReference) && invoice.Supplier?.ActorId is { } supplierActorId)
            {
                // The setting is read at the level of the invoice's organizational unit, and only
                // the integer of the first returned value is used.
                var check = await clients.Resolve<ISettingsApiServiceAsyncClient>()
                    .GetSettingValuesOnlyAsync(new GetSettingValuesOnlyRequest
                    {
                        CategorySystemName = "PurchaseInvoiceCategory",
                        SettingSystemNames = ["PurchaseInvoiceSupplierReferenceDuplicateCheckKind"],
                        LevelId = new LevelId
                        {
                            Id = invoice.OrganizationalUnitId,
                            TypeSystemName = "OrganizationalUnit"
                        }
                    });
                var mode = check.UnwrapValue().FirstOrDefault()?.IntValue;
                // Any other mode, including null when no value comes back, skips the lookup
                // entirely.
                if (mode is (int)SupplierReferenceDuplicateCheckKind.ShowWarning or (int)SupplierReferenceDuplicateCheckKind.Disallow)
                {
                    // The invoice's own id is excluded so it is never counted as its own
                    // duplicate, and the reference is trimmed before the lookup.
                    var duplicates = (await purchaseInvoices
                        .GetPurchaseInvoicesBySupplierReferenceAsync(new GetPurchaseInvoicesBySupplierReferenceRequest
                        {
                            SupplierActorId = supplierActorId,
                            SupplierReference = invoice.SupplierReference.Trim(),
                            IdsToExclude = ApiOptional.ToOptional<IList<int>>([invoiceId]),
                        })).UnwrapValue();
                    if (duplicates.Count > 0)
                    {
                        var text = Texts.LF(
                            "Fakturanummeret {0} er allerede brugt hos leverandøren: {1}",
                            invoice.SupplierReference, string.Join(", ", duplicates.Select(it => (string)it.Identifier)));
                        // Disallow puts the text in the first argument like the other blocking
                        // results; ShowWarning leaves the first null and puts the text in the
                        // second. Either way the invoice is not processed on this call.
                        return mode == (int)SupplierReferenceDuplicateCheckKind.Disallow ? new InvoiceProcessCheck(text) : new InvoiceProcessCheck(null, text);
                    }
                }
            }

            var process = await purchaseInvoices
                .ProcessPurchaseInvoiceAsync(new ProcessPurchaseInvoiceCommand { PurchaseInvoiceId = invoiceId });
            // A failed processing response is not turned into a message; null is returned only
            // after this check passes.
            process.EnsureSuccess();
            return null;
        });

    /// <summary>
    /// Stock of the invoice's undelivered lines (or only the given line) that turns negative
    /// before the delivery date, with the date it first does.
    /// </summary>
    public async Task<IReadOnlyList<NegativeStock>> GetNegativeStockAsync(int invoiceId, int? lineId, DateTimeOffset deliveryDate)
        => await access.Session.CallAsync(async clients =>
        {
            var invoiceResponse = await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>()
                .GetPurchaseInvoiceAsync(new GetPurchaseInvoiceRequest
                {
                    Id = invoiceId,
                    PropertiesToLoad = PurchaseInvoiceProperties.Items,
                });
            // Unlike the processing check, a missing invoice is not an error here and yields an
            // empty list below.
            var invoice = invoiceResponse.UnwrapValue().GetValueOrDefault();
            // Only lines with item data are kept, limited to the given line when lineId is set,
            // that are not fully delivered and not yet tied to a delivery.
            var lines = (invoice?.PurchaseInvoiceItems ?? [])
                .Where(it => it.InventoryItemData is not null
                    && (lineId is null || it.Id == lineId)
                    && it.Quantity != it.DeliveredQuantity
                    && it.PurchaseDeliveryItemReference?.PurchaseDeliveryId is null)
                .ToList();
            if (invoice is null || lines.Count == 0)
            {
                return (IReadOnlyList<NegativeStock>)Array.Empty<NegativeStock>();
            }

            // A line's location unit wins over the invoice's unit; the same rule builds the
            // request and matches results back, so the two stay consistent.
            int OrganizationalUnitOf(PurchaseInvoiceItem line)
                => line.Location?.OrganizationalUnitId ?? invoice.OrganizationalUnitId;

            // All kept lines go in one request, each keyed by organizational unit and product,
            // variant and instance.
            var starts = (await clients.Resolve<IStockEntryApiServiceAsyncClient>()
                .GetStockItemsClosestStartOfNegativeAvailabilityAsync(new GetStockItemsClosestStartOfNegativeAvailabilityRequest
                {
                    BeforeStockDate = deliveryDate,
                    StockItems = lines
                        .Select(it => new StockItemAndOrganizationalUnit
                        {
                            OrganizationalUnitId = OrganizationalUnitOf(it),
                            StockItem = new StockItem
                            {
                                ProductId = it.InventoryItemData.ProductId,
                                VariantId = it.InventoryItemData.VariantId,
                                InstanceId = it.InventoryItemData.InstanceId,
                            },
                        })
                        .ToList(),
                })).UnwrapValue();
            // Each result is matched to the first line with the same unit and stock item; entries
            // without a start date or without a match are dropped. The label joins identifier and
            // name and is trimmed, so an empty identifier leaves just the name.
            return starts
                .Select(it => (Item: it.Key, Start: ((GetResult<DateTimeOffset?>)it).GetValueOrDefault()))
                .Select(it => it.Start is { } start
                    && lines.FirstOrDefault(line => OrganizationalUnitOf(line) == it.Item.OrganizationalUnitId
                        && line.InventoryItemData.ProductId == it.Item.StockItem.ProductId
                        && line.InventoryItemData.VariantId == it.Item.StockItem.VariantId
                        && line.InventoryItemData.InstanceId == it.Item.StockItem.InstanceId) is { } match
                    ? new NegativeStock((match.InventoryItemData.ProductIdentifier + " " + match.InventoryItemData.DisplayName).Trim(), start)
                    : null)
                .OfType<NegativeStock>()
                .ToList();
        });
}
