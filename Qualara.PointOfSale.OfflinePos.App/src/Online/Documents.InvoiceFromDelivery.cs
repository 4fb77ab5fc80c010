/*
 * Creates a purchase invoice from a stored purchase delivery and returns the new invoice id. The
 * delivery is loaded with its items, product info and supplier VAT are fetched for the item lines,
 * and everything is gathered into one list of model updates: supplier, header, one update per
 * line, and optionally the delivery's charges. That list goes to the server in a single create
 * command.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.App;
using Qualara.Core.Container;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed partial class Documents
{
    public async Task<int> CreatePurchaseInvoiceFromDeliveryAsync(IAppContainer clients, int receiptId)
    {
        // A missing delivery comes back as null and is turned into an exception here.
        var receipt = (await clients.Resolve<IPurchaseDeliveryApiServiceAsyncClient>().GetPurchaseDeliveryAsync(new GetPurchaseDeliveryRequest
        {
            Id = receiptId,
            PropertiesToLoad = PurchaseDeliveryProperties.Items,
        })).UnwrapValue().GetValueOrDefault() ?? throw new InvalidOperationException(Texts.L("Varemodtagelsen findes ikke længere i Sapera."));

        // A null item list counts as empty, and items without inventory data are dropped because
        // the product ids below are read from that data.
        var lines = (receipt.PurchaseDeliveryItems ?? new List<PurchaseDeliveryItem>())
            .Where(it => it.InventoryItemData is not null).ToList();

        var products = (await clients.Resolve<IProductApiServiceAsyncClient>().GetProductInfosAsync(new GetProductInfosRequest
        {
            Ids = lines.Select(it => it.InventoryItemData!.ProductId).Distinct().ToList(),
            OrganizationUnitId = Optional.ToOptional(receipt.OrganizationalUnitId),
        })).UnwrapValue().ToDictionary(it => it.Id);

        // VAT is assigned to this object after it is built, so it must be set before any line is
        // processed.
        var lines_ = new InvoiceLineAccounts(clients, receipt.OrganizationalUnitId, products);

        // VAT is looked up only when the supplier has an actor id; otherwise it stays null.
        var vat = receipt.Supplier?.ActorId is { } supplierId
            ? await SupplierVatAsync(clients, supplierId, false, receipt.OrganizationalUnitId) : null;
        lines_.Vat = vat;

        var modelUpdates = new List<IModelUpdateContract<PurchaseInvoice>>
        {
            new SetPurchaseInvoiceSupplierModelUpdate { Actor = new Optional<SupplierDescriptor>
            {
                Value = new SupplierDescriptor { ActorId = receipt.Supplier?.ActorId, FullName = receipt.Supplier?.FullName ?? "" },
            }},
        };

        modelUpdates.Add(new ChangePurchaseInvoiceModelUpdate
        {
            InvoiceDate = new Optional<DateTimeOffset?> { Value = DateTimeOffset.Now.Date },
            SupplierReference = new Optional<string?> { Value = string.IsNullOrWhiteSpace(receipt.SupplierReference) ? null : receipt.SupplierReference },
            Subject = new Optional<string?> { Value = string.IsNullOrWhiteSpace(receipt.Subject) ? null : receipt.Subject },
        });

        // The counter is raised before each call, so numbering starts at 1 and also counts lines
        // that yield no update.
        var n = 0;
        foreach (var it in lines)
            if (await ReceiptLineAsync(receipt, it, ++n, lines_) is { } line)
                modelUpdates.Add(line);

        // Two updates means only the supplier and header were added and no line produced anything
        // to invoice.
        if (modelUpdates.Count == 2)
            throw new InvalidOperationException(Texts.L("Der er intet tilbage at fakturere på varemodtagelsen."));

        // Charges are copied only when no kept line has been invoiced yet.
        if (lines.All(it => it.InvoicedQuantity == decimal.Zero))
            modelUpdates.AddRange(ChargeCopies(receipt.LoadingOrDiscounts, await ChargeSettingsAsync(clients)));

        var invoice = (await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>().CreatePurchaseInvoiceAsync(new CreatePurchaseInvoiceCommand
        {
            OrganizationalUnitId = Optional.ToOptional(receipt.OrganizationalUnitId),
            UniqueId = Optional.ToOptional(Guid.NewGuid()),
            ModelUpdates = modelUpdates,
        })).UnwrapValue();
        // Any result code other than Success throws and includes the code in the message.
        return invoice.Code != CreatePurchaseInvoiceResultCode.Success
            ? throw new InvalidOperationException(Texts.LF("Sapera oprettede ikke købsfakturaen: {0}", invoice.Code))
            : invoice.PurchaseInvoiceId;
    }
}
