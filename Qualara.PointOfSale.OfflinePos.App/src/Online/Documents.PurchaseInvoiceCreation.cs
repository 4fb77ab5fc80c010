/*
 * Creates purchase invoices and moves them through approval by calling remote service clients.
 * Each public method runs its work inside access.Session.CallAsync, resolves a client from the
 * container that call hands in, and unwraps the response with UnwrapValue. An invoice can be
 * started empty for a supplier, from a purchase order, or from a goods receipt, and the approval
 * steps each map to one command. Static helpers turn the charge settings and the stored loading or
 * discount records into PurchaseCharge values and update commands. Others build invoice item
 * updates from receipt lines for the quantity not yet invoiced, and read a supplier's VAT
 * preferences.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.App;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.App.Online {

    public sealed partial class Documents
    {
        /// Take a purchase invoice through one step of its approval. What each one of them does,
        /// and who one of them may be handed to, is Saperas rules rather than ours
        public async Task<string> InvoiceApprovalAsync(InvoiceApprovalStep step, int id, string comment,
            int? approverUserId = null, int? salesOrderId = null) => await access.Session.CallAsync(async clients =>
        {
            // One client serves all four steps. The id is the purchase invoice id for Request, but
            // the approval request id for Cancel, Approve and Reject.
            var it = clients.Resolve<IPurchaseInvoiceApprovalApiServiceAsyncClient>();
            // A missing approver or a blank comment throws while the command object is being
            // built, so no request is sent. Approve accepts a blank comment and sends null
            // instead. Each branch returns the localized message of the result code, and a step
            // outside the four throws through ExhaustiveMatch.Failed.
            return step switch
            {
                InvoiceApprovalStep.Request => (await it.RequestPurchaseInvoiceApprovalAsync(
                        new RequestPurchaseInvoiceApprovalCommand
                        {
                            PurchaseInvoiceId = id,
                            ApproverUserId = approverUserId ?? throw new InvalidOperationException(Texts.L("Vælg hvem der skal godkende.")),
                            Comment = !string.IsNullOrWhiteSpace(comment) ? comment.Trim() : throw new InvalidOperationException(Texts.L("Skriv en kommentar til godkenderen."))
                        }))
                    .UnwrapValue().ResultCode.Message(),

                InvoiceApprovalStep.Cancel => (await it.CancelPurchaseInvoiceApprovalAsync(
                        new CancelPurchaseInvoiceApprovalCommand { ApprovalRequestId = id }))
                    .UnwrapValue().ResultCode.Message(),

                InvoiceApprovalStep.Approve => (await it.ApprovePurchaseInvoiceAsync(
                        new ApprovePurchaseInvoiceCommand
                        {
                            ApprovalRequestId = id,
                            Comment = !string.IsNullOrWhiteSpace(comment) ? comment.Trim().ToOptional() : null,
                            SalesOrderId = salesOrderId?.ToOptional()
                        }))
                    .UnwrapValue().ResultCode.Message(),

                InvoiceApprovalStep.Reject => (await it.RejectPurchaseInvoiceApprovalAsync(
                        new RejectPurchaseInvoiceApprovalCommand
                        {
                            ApprovalRequestId = id,
                            Comment = !string.IsNullOrWhiteSpace(comment) ? comment.Trim() : throw new InvalidOperationException(Texts.L("Skriv hvorfor fakturaen afvises."))
                        }))
                    .UnwrapValue().ResultCode.Message(),

                _ => throw ExhaustiveMatch.Failed(step)
            };
        }, nameof(InvoiceApprovalAsync));

        /// A new draft purchase invoice for a supplier, dated today, in the supplier's own currency
        /// at today's rate where the supplier has one
        public async Task<int> CreatePurchaseInvoiceAsync(int supplierId, string supplierName)
        {
            // The updates are built and the invoice is created inside one session call. The result
            // code is checked only after that call returns.
            var result = await access.Session.CallAsync(
                async clients =>
                {
                    // The supplier update comes first. The invoice date is midnight of today's
                    // local date, which DateTimeOffset gets from the local offset when the date is
                    // converted.
                    var updates = new List<IModelUpdateContract<PurchaseInvoice>>
                    {
                        new SetPurchaseInvoiceSupplierModelUpdate
                        {
                            Actor = new() { Value = new() { ActorId = supplierId, FullName = supplierName } }
                        },
                        new ChangePurchaseInvoiceModelUpdate { InvoiceDate = new() { Value = (DateTimeOffset)DateTimeOffset.Now.Date } }
                    };

                    // A currency update is added only when SupplierCurrencyAsync returns an id.
                    // Otherwise no currency is sent. The rate is looked up for the same local date
                    // as the invoice date.
                    if (await SupplierCurrencyAsync(clients, supplierId, access.OrganizationalUnitId) is { } currencyId)
                        updates.Add(new ChangePurchaseInvoiceCurrencyModelUpdate
                        {
                            Currency = new() { CurrencyId = currencyId, Rate = await RateAsync(clients, currencyId, (DateTimeOffset)DateTimeOffset.Now.Date) }
                        });

                    // Each call sends a fresh Guid as UniqueId, together with the session's
                    // organizational unit and the collected updates.
                    return (await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>().CreatePurchaseInvoiceAsync(
                            new CreatePurchaseInvoiceCommand { OrganizationalUnitId = access.OrganizationalUnitId.ToOptional(), UniqueId = Guid.NewGuid().ToOptional(), ModelUpdates = updates }))
                        .UnwrapValue();
                }, nameof(CreatePurchaseInvoiceAsync));

            // Any code other than Success becomes an exception that carries the code, so an
            // invoice id is returned only on success.
            if (result.Code != CreatePurchaseInvoiceResultCode.Success)
                throw new InvalidOperationException(Texts.LF("Sapera oprettede ikke købsfakturaen: {0}", result.Code));
            return result.PurchaseInvoiceId;
        }

        /// <summary>
        /// Builds an invoice from a purchase order through CreateInvoiceFromPurchaseOrderAsync and
        /// returns whatever number that call yields.
        /// </summary>
        public async Task<int> CreatePurchaseInvoiceFromOrderAsync(int orderId)
        {
            // The unit is read once, before the session call, and the lambda uses that captured
            // value.
            var unit = access.OrganizationalUnitId;
            return await access.Session.CallAsync(
                clients => CreateInvoiceFromPurchaseOrderAsync(clients, orderId, unit),
                nameof(CreatePurchaseInvoiceFromOrderAsync));
        }

        /// The purchases of a supplier that can be invoiced, the newest first
        public async Task<IReadOnlyList<InvoiceableReceipt>> InvoiceableReceiptsAsync(int supplierId) => await access.Session.CallAsync(
            async clients => (await clients.Resolve<IPurchaseDeliveryApiServiceAsyncClient>().GetPurchaseDeliveriesPageAsync(
                    new GetPurchaseDeliveriesPageRequest
                    {
                        Offset = 0,
                        Count = 50,
                        PropertiesToLoad = PurchaseDeliveryProperties.Basic,
                        SupplierActorId = supplierId.ToOptional(),
                        States = new List<PurchaseDeliveryState> { PurchaseDeliveryState.InStock }
                            .ToOptional<IList<PurchaseDeliveryState>>(),
                        InvoiceStates = new List<PurchaseDeliveryInvoiceState>
                            { PurchaseDeliveryInvoiceState.None, PurchaseDeliveryInvoiceState.PartlyInvoiced }
                            .ToOptional<IList<PurchaseDeliveryInvoiceState>>()
                    }))
                .UnwrapValue().Entries
                .OrderByDescending(it => it.DeliveryDate)
                .Select(it => new InvoiceableReceipt(it.Id, it.Identifier, it.DeliveryDate,
                    string.IsNullOrWhiteSpace(it.SupplierReference) ? null : it.SupplierReference))
                .ToList(),
            nameof(InvoiceableReceiptsAsync));

        /// <summary>
        /// The receipt id is passed as the purchase delivery id to
        /// CreatePurchaseInvoiceFromDeliveryAsync, which runs inside its own session call.
        /// </summary>
        public async Task<int> CreatePurchaseInvoiceFromReceiptAsync(int receiptId) =>
            await access.Session.CallAsync(clients => CreatePurchaseInvoiceFromDeliveryAsync(clients, receiptId), nameof(CreatePurchaseInvoiceFromReceiptAsync));

        /// The descriptions we gave the three codes of Sapera's table, by code, with whether each
        /// works against the total the way a discount does. Empty where Sapera keeps no table
        private static async Task<IReadOnlyDictionary<int, PurchaseSettingLoadingOrDiscount>> ChargeSettingsAsync(
            IAppContainer clients)
        {
            // Only the refusal exception is turned into an empty table. Any other failure
            // propagates to the caller.
            try
            {
                // GetValueOrDefault leaves it null when the settings carry no value, and then all
                // three slots below become null.
                var it = (await clients.Resolve<IPurchaseSettingsApiServiceAsyncClient>()
                        .GetPurchaseSettingsAsync(new GetPurchaseSettingsRequest()))
                    .UnwrapValue().GetValueOrDefault();
                // Slots are fixed at keys 1 to 3, and a slot is kept only if it has a non-blank
                // caption, which also makes the null-forgiving operator hold. For example,
                // captions "Freight", "" and null keep only key 1.
                return new Dictionary<int, PurchaseSettingLoadingOrDiscount>
                    { [1] = it?.LoadingOrDiscount1, [2] = it?.LoadingOrDiscount2, [3] = it?.LoadingOrDiscount3 }
                    .Where(it => !string.IsNullOrWhiteSpace(it.Value?.Caption)).ToDictionary(it => it.Key, it => it.Value!);
            }
            catch (MisaviaRefusedException) { return new Dictionary<int, PurchaseSettingLoadingOrDiscount>(); }
        }

        /// What an invoice booked on the records holds, with a description where Sapera knows one,
        /// under the code of Saperas own table
        private static IReadOnlyList<PurchaseCharge> PurchaseCharges(
            IEnumerable<PurchaseLoadingOrDiscount>? records,
            IReadOnlyDictionary<int, PurchaseSettingLoadingOrDiscount> settings)
        {
            // Records are grouped by kind and only the first of each kind is kept, so a second
            // record of the same kind is ignored.
            var byKind = (records ?? Array.Empty<PurchaseLoadingOrDiscount>())
                .GroupBy(it => (int)it.Kind).ToDictionary(it => it.Key, it => it.First());
            // Every configured kind yields one charge, with amount 0 when no record matches. A
            // record of an unconfigured kind is added only if its amount is non-zero, using its
            // own caption or "". For example, settings {1, 2} with records kind 2 = 40, kind 4 =
            // 10 and kind 5 = 0 give kinds 1 (0), 2 (40) and 4 (10), ordered by kind.
            return settings.Select(it => new PurchaseCharge(it.Key, it.Value.Caption, it.Value.IsDiscount,
                    it.Value.HasVat, byKind.GetValueOrDefault(it.Key)?.Amount ?? 0))
                .Concat(byKind.Values.Where(it => !settings.ContainsKey((int)it.Kind) && it.Amount != 0)
                    .Select(it => new PurchaseCharge((int)it.Kind, it.Caption ?? "", it.IsDiscount, it.HasVat, it.Amount)))
                .OrderBy(it => it.Kind).ToList();
        }

        /// <summary>
        /// Unlike PurchaseCharges, this keeps only non-zero records of configured kinds and takes
        /// the caption and flags from the settings rather than the record. It also does not
        /// collapse two records of the same kind, so each becomes its own update.
        /// </summary>
        private static IEnumerable<ChangePurchaseInvoiceLoadingOrDiscountModelUpdate> ChargeCopies(
            IEnumerable<PurchaseLoadingOrDiscount>? records, IReadOnlyDictionary<int, PurchaseSettingLoadingOrDiscount> settings) =>
            (records ?? Array.Empty<PurchaseLoadingOrDiscount>())
            .Where(it => it.Amount != 0 && settings.ContainsKey((int)it.Kind))
            .Select(it => ChargeUpdate(new PurchaseCharge((int)it.Kind, settings[(int)it.Kind].Caption,
                settings[(int)it.Kind].IsDiscount, settings[(int)it.Kind].HasVat, it.Amount)));

        /// <summary>
        /// The int kind is cast back to the enum, and every field is wrapped as optional, so all
        /// four values are sent with each update.
        /// </summary>
        private static ChangePurchaseInvoiceLoadingOrDiscountModelUpdate ChargeUpdate(PurchaseCharge charge) => new()
        {
            Kind = (PurchaseLoadingOrDiscountKind)charge.Kind,
            Caption = charge.Caption.ToOptional(),
            IsDiscount = charge.IsDiscount.ToOptional(),
            HasVat = charge.HasVat.ToOptional(),
            Amount = charge.Amount.ToOptional()
        };

        /// <summary>
        /// Returns null when the line has nothing left to invoice. The caller supplies the position
        /// of the line in the invoice.
        /// </summary>
        private static async Task<CreatePurchaseInvoiceItemModelUpdate?> ReceiptLineAsync(PurchaseDelivery receipt,
            PurchaseDeliveryItem line, int order, InvoiceLineAccounts accounts)
        {
            // The rest is the line quantity, counted as 0 when absent, minus the quantity already
            // invoiced. For example, 10 received and 4 invoiced gives 6.
            var rest = line.Quantity.GetValueOrDefault() - line.InvoicedQuantity;
            // Only an exact zero is skipped, so a negative rest still produces a line.
            if (rest == 0) return null;
            // The discount is always 0. The VAT exemption and the financial data come from
            // accounts, and the financial data is awaited once per line for the line's product.
            return new CreatePurchaseInvoiceItemModelUpdate
            {
                Uuid = Guid.NewGuid().ToOptional(),
                Order = order.ToOptional(),
                Quantity = rest,
                Price = line.Price,
                DiscountAmount = 0,
                IsExemptVat = accounts.IsExempt,
                Location = line.Location?.ToOptional(),
                SalesPrice = line.SalesPrice is { } it ? it.ToOptional() : null,
                InventoryItemData = line.InventoryItemData,
                FinancialData = await accounts.ForAsync(line.InventoryItemData.ProductId),
                PurchaseOrderItemReference = line.PurchaseOrderItemReference?.ToOptional(),
                // What the copy is generated ON: without this the supplied instances of the receipt
                // can never be accounted for by the invoice, and the receipt never reaches invoiced
                PurchaseDeliveryItemReference = new PurchaseDeliveryItemReference
                {
                    PurchaseDeliveryId = receipt.Id,
                    PurchaseDeliveryIdentifier = receipt.Identifier,
                    PurchaseDeliveryItemId = line.Id
                }.ToOptional()
            };
        }

        /// <summary>
        /// Copies each inventory field by the same name from the purchase item shape into the
        /// delivery item shape. A field the target gains is not filled by this copy.
        /// </summary>
        private static PurchaseDeliveryItemInventoryData InvoiceInventoryData(PurchaseItemInventoryData it) => new()
        {
            DeliveryPacketSize = it.DeliveryPacketSize,
            DisplayName = it.DisplayName,
            InstanceId = it.InstanceId,
            InstanceRequirement = it.InstanceRequirement,
            IsCustomDisplayNameAllowed = it.IsCustomDisplayNameAllowed,
            IsFinancialAccountChangeAllowed = it.IsFinancialAccountChangeAllowed,
            IsFractionalQuantityAllowed = it.IsFractionalQuantityAllowed,
            IsOneInstancePerLineRequired = it.IsOneInstancePerLineRequired,
            IsPriceChangeAllowed = it.IsPriceChangeAllowed,
            IsProductInstanceRequired = it.IsProductInstanceRequired,
            IsUserDefinedPriceAllowed = it.IsUserDefinedPriceAllowed,
            ProductId = it.ProductId,
            ProductIdentifier = it.ProductIdentifier,
            ProductKind = it.ProductKind,
            ShouldBeBookedStandalone = it.ShouldBeBookedStandalone,
            VariantId = it.VariantId,
            WarnIfDeliveryPacketSizeIsNotMet = it.WarnIfDeliveryPacketSizeIsNotMet
        };

        /// Supplier's own VAT preferences and exemption, as an invoice wants them; null when none
        private static async Task<SupplierVat?> SupplierVatAsync(IAppContainer clients, int supplierId, bool isExempt,
            int organizationalUnitId)
        {
            // Preferences are asked for the supplier within the given unit. When no value comes
            // back, both VAT types below are read from null.
            var it = (await clients.Resolve<ICreditorCategoryApiServiceAsyncClient>()
                    .GetActorCreditorPreferencesAsync(new GetActorCreditorPreferencesRequest
                        { ActorId = supplierId, OrganizationalUnitId = organizationalUnitId.ToOptional() })).UnwrapValue()
                .GetValueOrDefault();
            // isExempt is passed in by the caller rather than read from the preferences.
            var supplier = new SupplierVat(VatOptionOf(it?.DefaultVatType), VatOptionOf(it?.CustomVatType), isExempt);
            // Exemption alone is enough to return a value. Null means no default option, no custom
            // option and no exemption.
            return supplier is { Default: null, Custom: null, IsExempt: false } ? null : supplier;
        }

        /// <summary>
        /// Sends a single item update through UpdatePurchaseInvoiceAsync that changes only
        /// IsExemptVat for the line's id.
        /// </summary>
        public Task SetPurchaseInvoiceLineExemptAsync(int invoiceId, DocumentLine line, bool exempt) =>
            UpdatePurchaseInvoiceAsync(invoiceId, new ChangePurchaseInvoiceItemModelUpdate
                { ItemId = line.Id, IsExemptVat = exempt.ToOptional() });
    }
}
