/*
 * Creates or tops up a purchase order for one configured supplier in one organizational unit,
 * using the server's restock recommendations, and can then place the order and queue an email with
 * a report attached. ProcessInternal reads the active step settings and resolves the unit, service
 * clients, supplier and financial accounts into fields, in that order, because each later step
 * reads fields set by an earlier one. It then loads the restock recommendations page by page, up
 * to ten draft orders for the supplier, and the product infos for both. OrderRequiredProducts runs
 * once, or twice when SplitInstancesAndProducts is set, so that products needing instances and the
 * other products go to separate orders.
 */
namespace Qualara.SyncTool.Actions.RestockAction
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    using Qualara.Accounting.Web.ServiceClients;
    using Qualara.Actors.Web.ServiceClients;
    using Qualara.Communication.Web.ServiceClients;
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Commands;
    using Qualara.Core.Contract.Api.Response.Result;
    using Qualara.Core.Contract.App;
    using Qualara.Core.Contract.Extensions;
    using Qualara.Core.Contract.Paging.Util;
    using Qualara.Financial.Web.ServiceClients;
    using Qualara.Inventory.Web.ServiceClients;
    using Qualara.Reports.Web.ServiceClients;
    using Qualara.Security.Web.ServiceClients;
    using Qualara.SyncTool.Actions.BaseClasses;
    using Qualara.SyncTool.Common;
    using Qualara.SyncTool.Properties;
    using Qualara.SyncTool.Sync.BaseClasses;

    /// <summary>
    /// Restock action run by the sync tool; all its fields are filled during ProcessInternal and
    /// are only valid for the current run.
    /// </summary>
    public class RestockAction : BaseAction
    {
        /// <summary>
        /// Set by FetchSupplier and null before it runs; its Id filters every request, and its
        /// addresses and emails fill the supplier data of a newly created order.
        /// </summary>
        private Actor? _supplier;
        /// <summary>
        /// Non-deleted accounts of the restock unit, keyed by account number; GetAccountByNumber
        /// reads it to find a product's purchase VAT type.
        /// </summary>
        private Dictionary<int, FinancialAccount>? _financialAccounts;
        /// <summary>
        /// Id of the unit named by the OrganizationalUnitDisplayName setting; it must be set before
        /// FetchFinancialAccounts runs, because that method filters by it.
        /// </summary>
        private int _restockOrganizationalUnitId;
        private Settings _settings;

        /// <summary>
        /// These clients are resolved from the container at the start of ProcessInternal and are
        /// null until then.
        /// </summary>
        private IPurchaseOrderApiServiceClient _purchaseOrderApiServiceClient;
        private IProductApiServiceClient _productApiServiceClient;
        private IProductSupplierApiServiceClient _productSupplierApiServiceClient;
        private VatTypeApiServiceClient _vatTypeApiServiceClient;

        public override string ActionName { get; } = "Restock actions";

        public RestockAction(ModelController modelController)
            : base(modelController)
        {
            this.SupportExecute = true;
        }

        public override string GetLocalizedActionName()
        {
            return Resource.ActionRestock;
        }

        /// <summary>
        /// Adds the restock setting names to the base parameters; each one is read from the active
        /// step settings somewhere in this class.
        /// </summary>
        public override List<ParameterInfo> GetParameters()
        {
            var result = base.GetParameters();

            // Settings (ParameterInfo)
            result.Add(new ParameterInfo { ParameterName = RestockSettingNames.SupplierIdentifier });
            result.Add(new ParameterInfo { ParameterName = RestockSettingNames.MinPurchaseAmount });
            result.Add(new ParameterInfo { ParameterName = RestockSettingNames.IgnoreReservations });
            result.Add(new ParameterInfo { ParameterName = RestockSettingNames.IgnoreNegativeCount });
            result.Add(new ParameterInfo { ParameterName = RestockSettingNames.OrganizationalUnitDisplayName });
            result.Add(new ParameterInfo { ParameterName = RestockSettingNames.EmailPdf });
            result.Add(new ParameterInfo { ParameterName = RestockSettingNames.FromEmail });
            result.Add(new ParameterInfo { ParameterName = RestockSettingNames.FromName });
            result.Add(new ParameterInfo { ParameterName = RestockSettingNames.ToEmail });
            result.Add(new ParameterInfo { ParameterName = RestockSettingNames.ToName });
            result.Add(new ParameterInfo { ParameterName = RestockSettingNames.EMailSubject });
            result.Add(new ParameterInfo { ParameterName = RestockSettingNames.EMailBody });
            result.Add(new ParameterInfo { ParameterName = RestockSettingNames.ReportSystemName });
            result.Add(new ParameterInfo { ParameterName = RestockSettingNames.SplitInstancesAndProducts });
            result.Add(new ParameterInfo { ParameterName = RestockSettingNames.InstanceSubject });

            return result;
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);
            // Keeps the settings in a field so that OrderRequiredProducts and the fetch helpers
            // can read them.
            _settings = this.Model.Settings;

            // A missing setting counts as false, so by default everything goes into one order.
            var splitInstancesAndProducts = _settings.GetActiveStepBooleanParameterValue(RestockSettingNames.SplitInstancesAndProducts, false);
            // Throws when no accessible unit has the configured display name, which stops the run
            // before any order work starts.
            _restockOrganizationalUnitId = FetchOrganizationalUnit(_settings).Id;

            _purchaseOrderApiServiceClient = this.AppContainer.Resolve<IPurchaseOrderApiServiceClient>();
            _productApiServiceClient = this.AppContainer.Resolve<IProductApiServiceClient>();
            _productSupplierApiServiceClient = this.AppContainer.Resolve<IProductSupplierApiServiceClient>();
            _vatTypeApiServiceClient = this.AppContainer.Resolve<VatTypeApiServiceClient>();

            // Supplier
            this.FetchSupplier();

            // Financial accounts
            this.FetchFinancialAccounts();

            // Checks for cancellation before the paged fetch, which can make many service calls.
            cancellationToken.ThrowIfCancellationRequested();

            // Restock product infos
            var restockProductInfos = EntityByPageRetriever.GetByPages(
                args => new GetRestockProductInfosForPurchasePageRequest
                {
                    StockOrganizationalUnitId = _restockOrganizationalUnitId.ToOptional(),
                    SupplierId = _supplier.Id.ToOptional(),
                    Count = args.Count,
                    Offset = args.Offset
                },
                r => _purchaseOrderApiServiceClient.GetRestockProductInfosForPurchasePage(r).UnwrapValue());

            cancellationToken.ThrowIfCancellationRequested();

            // One-element list, because the draft-order request filters by a list of unit ids.
            var organizationalUnitIds = new[] { _restockOrganizationalUnitId }.ToIList();

            // PO draft gets supplier actor
            var purchaseOrderDraft = _purchaseOrderApiServiceClient.GetPurchaseOrdersPage(new GetPurchaseOrdersPageRequest
            {
                OrganizationalUnitIds = organizationalUnitIds.ToOptional(),
                SupplierActorId = _supplier.Id.ToOptional(),
                PurchaseOrderStates = new[] { PurchaseOrderState.Draft }.ToIList().ToOptional(),
                Count = 10, // first 10 because not sure how the data from api are ordered
                Offset = 0
            }).UnwrapValue();

            // Restock recommendations come only for this unit and supplier, as set in the paged
            // request above.
            var restockProductIds = restockProductInfos.Select(p => p.ProductId);
            // Products already on the drafts are included so that their infos are loaded too; the
            // drafts are classified below by whether they hold instance-required products.
            var poTmpProductIds = purchaseOrderDraft.Entries.SelectMany(po => po.PurchaseOrderItems.Select(i => i.InventoryItemData.ProductId)).Distinct().ToList();
            // Example: restock products 1 and 2 and draft products 2 and 3 give ids 1, 2 and 3.
            var productIds = restockProductIds.Union(poTmpProductIds).Distinct().ToList();

            // Skips the service call when there are no ids and uses an empty list instead.
            var productInfos = productIds.Any() ? _productApiServiceClient.GetProductInfos(new GetProductInfosRequest
            {
                Ids = productIds,
                OrganizationUnitId = _restockOrganizationalUnitId.ToOptional()
            }).UnwrapValue() : new List<ProductInfo>();

            // Products that need instances; this list decides both how drafts are classified and
            // how recommendations are split.
            var productInfosRequiringInstances = productInfos.Where(pi => pi.IsInstanceRequired).ToList();

            // First draft holding at least one instance-required product; null when there is none,
            // in which case a new order is created for that group.
            var purchaseOrderDraftWithInstances = purchaseOrderDraft.Entries.FirstOrDefault(po => po.PurchaseOrderItems.Any(poi => productInfosRequiringInstances.Any(pi => poi.InventoryItemData.ProductId == pi.Id)));
            // First draft holding no instance-required product, which includes an empty draft.
            // Example: drafts A with an instance-required item and B without one give A here and B
            // above.
            var purchaseOrderDraftWithoutInstances = purchaseOrderDraft.Entries.FirstOrDefault(po => !po.PurchaseOrderItems.Any(poi => productInfosRequiringInstances.Any(pi => poi.InventoryItemData.ProductId == pi.Id)));
            // Used only when there is no split; it can be a draft of either kind.
            var defaultPurchaseOrderDraft = purchaseOrderDraft.Entries.FirstOrDefault();

            // Recommendations whose product needs instances.
            var orderItemsWithInstances = restockProductInfos.Where(r => productInfosRequiringInstances.Any(pi => pi.Id == r.ProductId)).ToList();
            // All other recommendations, including any whose product info was not loaded;
            // OrderRequiredProducts later skips those.
            var orderItemsWithoutInstances = restockProductInfos.Where(r => productInfosRequiringInstances.All(pi => pi.Id != r.ProductId)).ToList();

            // Falls back to a fixed subject when the setting returns null.
            var instanceSubject = _settings.GetActiveStepParameterValue(RestockSettingNames.InstanceSubject) ?? "ProductInstance";

            // With the split, each group updates its own draft or creates its own order; only the
            // instance group gets a subject.
            if (splitInstancesAndProducts)
            {
                this.OrderRequiredProducts(
                    _restockOrganizationalUnitId,
                    orderItemsWithInstances,
                    productInfos,
                    purchaseOrderDraftWithInstances,
                    instanceSubject,
                    cancellationToken);

                this.OrderRequiredProducts(
                    _restockOrganizationalUnitId,
                    orderItemsWithoutInstances,
                    productInfos,
                    purchaseOrderDraftWithoutInstances,
                    "",
                    cancellationToken);
            }
            else
            {
                // Without the split, all recommendations go to the first draft, or to a new order
                // when there is no draft.
                this.OrderRequiredProducts(
                    _restockOrganizationalUnitId,
                    restockProductInfos,
                    productInfos,
                    defaultPurchaseOrderDraft,
                    "",
                    cancellationToken);
            }
        }

        /// <summary>
        /// Builds one item update for each recommended product that qualifies, applies the updates
        /// to the given draft or creates a new order with them, reads the order back, and places it
        /// only when its total exceeds MinPurchaseAmount. When EmailPdf is set, it then queues an
        /// email with a report attachment for that order.
        /// </summary>
        private void OrderRequiredProducts(
            int stockOuId,
            IList<RestockProductInfoForPurchase> restockProductInfos,
            IList<ProductInfo> productInfos,
            PurchaseOrder? draftPurchaseOrder,
            string? subject,
            CancellationToken cancellationToken)
        {
            // Item updates collected here; when a new order is created, supplier and subject
            // updates are added after the items.
            var poModelUpdates = new List<IModelUpdateContract<PurchaseOrder>>();
            // Both flags default to false and change the quantity calculation below.
            var ignoreReservations = _settings.GetActiveStepBooleanParameterValue(RestockSettingNames.IgnoreReservations, false);
            var ignoreNegativeCount = _settings.GetActiveStepBooleanParameterValue(RestockSettingNames.IgnoreNegativeCount, false);
            // This client is resolved from the container on each call and is used only for the
            // main-supplier lookup.
            var productSupplierApiServiceClient = this.AppContainer.Resolve<ProductSupplierApiServiceClient>();
            foreach (var restockProductInfo in restockProductInfos)
            {
                // Checks for cancellation once per product, because each product needs several
                // service calls.
                cancellationToken.ThrowIfCancellationRequested();

                // Skips recommendations whose product info was not loaded; SingleOrDefault throws
                // if the list holds the same id twice.
                var productInfo = productInfos.SingleOrDefault(pi => pi.Id == restockProductInfo.ProductId);
                if (productInfo == null)
                {
                    continue;
                }

                var productId = productInfo.Id;
                // The full product supplies Kind and the per-unit purchase quantity settings.
                var product = this._productApiServiceClient.GetProduct(new GetProductRequest { Id = productId }).UnwrapGetResultValue();

                var productSuppliers = productSupplierApiServiceClient
                    .GetProductSuppliers(new GetProductSuppliersRequest { ProductId = productId, OrganizationalUnitId = Optional.New<int>(_restockOrganizationalUnitId) })
                    .UnwrapValue();
                // The product's main supplier entry; SingleOrDefault throws if more than one entry
                // is marked as main.
                var supplierProduct = productSuppliers.SingleOrDefault(ps => ps.IsMain);

                // Only products whose main supplier is the configured supplier are ordered here.
                if (supplierProduct == null || supplierProduct.SupplierActorId != _supplier.Id)
                {
                    continue;
                }

                var pPsPriceResult = this._productSupplierApiServiceClient
                    .GetProductSupplierPrice(new GetProductSupplierPriceRequest
                    {
                        ProductId = product.Id,
                        SupplierActorId = _supplier.Id,
                        OrganizationalUnitId = stockOuId.ToOptional()
                    }).UnwrapValue();

                // Uses the supplier-specific price when the lookup returns Success; otherwise uses
                // the product's default cost price, or its cost price when there is no default.
                var pPsPrice = pPsPriceResult.ResultCode == GetResultCode.Success ? pPsPriceResult.GetValueOrDefault() : (productInfo.DefaultCostPrice ?? productInfo.CostPrice);
                // Packet size settings for the restock unit; when there are none, the item's
                // DeliveryPacketSize stays null.
                var pqs = product.PurchaseQuantitySettings.FirstOrDefault(pqs => pqs.OrganizationalUnitId == this._restockOrganizationalUnitId);

                // Throws when the product's addition stock account is not among the loaded
                // non-deleted accounts.
                var purchaseVatTypeId = GetAccountByNumber(productInfo.AdditionStockAccountNumber).VatTypeId;
                // Null when the account has no VAT type; the item is then not marked VAT-exempt.
                var purchaseVatType = purchaseVatTypeId.HasValue
                       ? this._vatTypeApiServiceClient.GetVatType(new GetVatTypeRequest { Id = purchaseVatTypeId.Value }).UnwrapGetResultValue()
                       : null;

                // Missing recommended or reserved quantities count as zero.
                var recommendedQuantity = restockProductInfo.RecommendedQuantity ?? 0;
                var reservedQuantity = restockProductInfo.ReservedQuantity ?? 0;
                var stockCount = restockProductInfo.StockCount;

                // When IgnoreReservations is true, the reserved quantity is subtracted. Example:
                // recommended 10 and reserved 3 give 7.
                var quantity = recommendedQuantity - (ignoreReservations ? reservedQuantity : 0m);
                // Continuing the example, with IgnoreNegativeCount set, a stock count of -2 lowers
                // the quantity from 7 to 5.
                if (ignoreNegativeCount && stockCount < 0)
                {
                    quantity += stockCount;
                }

                // Subtracts what the draft already holds for this product, so rerunning the action
                // does not order it twice. Example: 5 minus 4 on the draft gives 1.
                if (draftPurchaseOrder != null && quantity > 0)
                {
                    var draftPurchaseOrderTotalQuantity = draftPurchaseOrder.PurchaseOrderItems
                        .Where(poi => poi.InventoryItemData.ProductId == product.Id)
                        .Sum(poi => poi.Quantity);

                    quantity -= draftPurchaseOrderTotalQuantity;
                }

                // Products with nothing left to order are skipped.
                if (quantity <= 0)
                {
                    continue;
                }

                // With IgnoreReservations set, products whose stock count is at or above
                // PurchaseMinQuantity are skipped even when the quantity is positive.
                if (ignoreReservations && stockCount >= restockProductInfo.PurchaseMinQuantity)
                {
                    continue;
                }

                // Each item is marked as requiring instances only on drafts; the item is
                // VAT-exempt only when the purchase VAT type's rate is zero or missing.
                poModelUpdates.Add(new CreatePurchaseOrderItemModelUpdate
                {
                    InventoryItemData = new PurchaseItemInventoryData
                    {
                        DisplayName = productInfo.DisplayName,
                        ProductId = productInfo.Id,
                        ProductIdentifier = productInfo.ProductIdentifier,
                        ProductKind = product.Kind,
                        DeliveryPacketSize = pqs?.DeliveryPacketSize,
                        InstanceRequirement = InstanceRequirementOnPurchaseKind.Drafts,
                        IsFractionalQuantityAllowed = productInfo.IsFractionalQuantityAllowed,
                        IsPriceChangeAllowed = productInfo.IsPriceChangeAllowed,
                        ShouldBeBookedStandalone = productInfo.ShouldBeBookedStandalone,
                        IsUserDefinedPriceAllowed = productInfo.IsUserDefinedPriceAllowed,
                        IsFinancialAccountChangeAllowed = productInfo.IsFinancialAccountChangeAllowed,
                        IsProductInstanceRequired = productInfo.IsInstanceRequired,
                        IsCustomDisplayNameAllowed = productInfo.AllowCustomDisplayName,
                    },
                    IsExemptVat = (purchaseVatType != null && (purchaseVatType.Rate ?? 0m) == 0m).ToOptional(),
                    Price = pPsPrice.GetValueOrDefault(),
                    Quantity = quantity,
                });
            }

            // With no items, nothing is created, updated, placed or emailed, and an existing draft
            // stays as it is.
            if (!poModelUpdates.Any())
            {
                return;
            }

            int purchaseOrderId;
            // An existing draft only gets the new items; its supplier data and subject stay as
            // they are.
            if (draftPurchaseOrder != null)
            {
                purchaseOrderId = draftPurchaseOrder.Id;
                this._purchaseOrderApiServiceClient.UpdatePurchaseOrder(new UpdatePurchaseOrderCommand
                {
                    EntityId = purchaseOrderId,
                    ModelUpdates = poModelUpdates
                }).EnsureSuccess();
            }
            else
            {
                // A new order gets supplier data from the loaded actor, using only its first
                // address and first email.
                var supplierDescriptor = new ActorDescriptor
                {
                    ActorId = this._supplier.Id,
                    Identification = this._supplier.ActorText,
                    FullName = this._supplier.OrganizationFieldset?.OrganizationName
                };
                var address = this._supplier.Addresses.FirstOrDefault();
                var addressDescriptor = address != null ? new AddressDescriptor
                {
                    AddressLine1 = address.AddressLine1,
                    AddressLine2 = address.AddressLine2,
                    Country = address.Country,
                    PostalCode = address.PostalCode,
                    PostalDistrict = address.PostalDistrict
                } : null;
                var email = this._supplier.Emails.FirstOrDefault();
                poModelUpdates.Add(new SetPurchaseOrderSupplierModelUpdate
                {
                    Actor = supplierDescriptor.ToOptional(),
                    Address = addressDescriptor.ToOptional(),
                    Email = email?.Email?.Address.ToOptionalIfNotEmpty(),
                });
                // The callers pass either the instance subject or an empty string, so the subject
                // is always set.
                poModelUpdates.Add(new ChangePurchaseOrderModelUpdate { Subject = subject != null ? subject.ToOptional() : null });

                var result = this._purchaseOrderApiServiceClient.CreatePurchaseOrder(new CreatePurchaseOrderCommand
                {
                    ModelUpdates = poModelUpdates,
                    OrganizationalUnitId = _restockOrganizationalUnitId.ToOptional()
                });
                // A failed create stops the action with the service error text.
                if (!result.IsFailed)
                {
                    purchaseOrderId = result.UnwrapValue().Id;
                }
                else
                {
                    throw new Exception($"{result.Error}");
                }
            }

            // Reads the order back so that TotalAmount covers both earlier draft items and the new
            // ones. The check is inclusive: with a minimum of 500, a total of 500 leaves the order
            // as a draft.
            var minPurchaseAmount = _settings.GetActiveStepIntParameterValue(RestockSettingNames.MinPurchaseAmount);
            var purchaseOrder = this._purchaseOrderApiServiceClient.GetPurchaseOrder(new GetPurchaseOrderRequest { Id = purchaseOrderId }).UnwrapGetResultValue();
            if (purchaseOrder.TotalAmount <= minPurchaseAmount)
            {
                return;
            }

            // The order is placed before the email step, so only placed orders are emailed.
            this._purchaseOrderApiServiceClient.OrderPurchaseOrder(new OrderPurchaseOrder { PurchaseOrderId = purchaseOrderId }).EnsureSuccess();

            var shouldEmailPdf = _settings.GetActiveStepBooleanParameterValue(RestockSettingNames.EmailPdf, false);
            if (!shouldEmailPdf)
            {
                return;
            }

            // Sender, recipient, subject and HTML body all come from the active step settings.
            var emailService = this.AppContainer.Resolve<IEmailApiServiceAsyncClient>();
            var message = new MessageInfo
            {
                OrganizationalUnitId = _restockOrganizationalUnitId.ToOptional(),
                Subject = _settings.GetActiveStepParameterValue(RestockSettingNames.EMailSubject),
                HtmlBody = _settings.GetActiveStepParameterValue(RestockSettingNames.EMailBody),
                From = new EmailAndName(
                    _settings.GetActiveStepParameterValue(RestockSettingNames.FromEmail),
                    _settings.GetActiveStepParameterValue(RestockSettingNames.FromName)),
                To = new[]
                {
                    new EmailAndName(
                        _settings.GetActiveStepParameterValue(RestockSettingNames.ToEmail),
                        _settings.GetActiveStepParameterValue(RestockSettingNames.ToName))
                }.ToList(),
            };

            // Finds the report by its configured system name; First throws when the report has no
            // files.
            var report = this.AppContainer.Resolve<IReportApiServiceClient>()
                .GetReportBySystemName(new GetReportBySystemNameRequest { SystemName = _settings.GetActiveStepParameterValue(RestockSettingNames.ReportSystemName) })
                .UnwrapGetResultValue();
            var reportFileName = report.ReportFiles.First().FileName;

            var parameters = new List<ReportParameterValue>
            {
                new ReportParameterValue
                {
                    // The report receives the order id under this parameter name.
                    Name = "selectedEntityId",
                    Value = new ParameterValue { IntValue = purchaseOrder.Id.ToOptional(), ParameterKind = ReportParameterKind.Integer },
                }
            };
            var reports = new List<ReportAttachmentSource>
            {
                new ReportAttachmentSource
                {
                    ReportId = report.Id,
                    FileName = reportFileName,
                    Parameters = parameters
                }
            };
            // Queues the message; the report is attached with the parameters above.
            emailService.QueueEmailWithReport(new QueueEmailWithReportCommand
            {
                Message = message,
                ReportAttachments = reports,
            }).EnsureSuccess();
        }

        /// <summary>
        /// Looks for the unit among those accessible with the named permission and matches the
        /// display name exactly; SingleOrDefault throws if two units share the name, and a missing
        /// unit throws InvalidOperationException.
        /// </summary>
        private Qualara.Security.Web.ServiceClients.OrganizationalUnit FetchOrganizationalUnit(Settings settings)
        {
            var organizationalUnitApiServiceClient = this.AppContainer.Resolve<IOrganizationalUnitApiServiceClient>();
            var organizationalUnitDisplayName = settings.GetActiveStepParameterValue(RestockSettingNames.OrganizationalUnitDisplayName);
            var organizationalUnit = organizationalUnitApiServiceClient
                .GetAccessibleOrganizationalUnits(new GetAccessibleOrganizationalUnitsRequest
                {
                    PermissionTypeSystemName = "OrganizationalUnit.Access"
                })
                .UnwrapValue().SingleOrDefault(ou => ou.DisplayName == organizationalUnitDisplayName);

            if (organizationalUnit == null)
            {
                throw new InvalidOperationException("Cannot resolve organizational unit " + organizationalUnitDisplayName);
            }

            return organizationalUnit;
        }

        /// <summary>
        /// Reads SupplierIdentifier directly from the active step settings, throws when it is
        /// empty, and loads the first actor with the Supplier role that matches the identifier,
        /// with its field set, emails, addresses and phones, so that a new order can be filled from
        /// them.
        /// </summary>
        private void FetchSupplier()
        {
            var supplierIdentifier = this.Model.Settings.ActiveStepSettings.GetParameterValue(RestockSettingNames.SupplierIdentifier);

            if (string.IsNullOrEmpty(supplierIdentifier))
            {
                throw new ArgumentNullException("supplierIdentifier", "SupplierIdentifier must be provided");
            }

            var supplierIdentifiers = new[] { supplierIdentifier };
            var actorApiService = this.AppContainer.Resolve<IActorApiServiceClient>();
            var supplier = actorApiService.GetActorsByIdentifiersCompat(new GetActorsByIdentifiersRequest
            {
                Identifiers = supplierIdentifiers,
                RoleSystemName = "Supplier",
                PropertiesToLoad = ActorProperties.FieldSet | ActorProperties.Emails | ActorProperties.Addresses | ActorProperties.Phones
            }).UnwrapValues().FirstOrDefault();

            this._supplier = supplier ?? throw new InvalidOperationException("Cannot resolve supplier with identifier " + supplierIdentifier);
        }

        /// <summary>
        /// Must run after the unit id is set; ToDictionary throws when two non-deleted accounts
        /// share a number.
        /// </summary>
        private void FetchFinancialAccounts()
        {
            var financialAccountApiServiceClient = this.AppContainer.Resolve<IFinancialAccountApiServiceClient>();
            this._financialAccounts = financialAccountApiServiceClient
                .GetFinancialAccounts(new GetFinancialAccountsRequest { OrganizationalUnitId = Optional.New<int>(this._restockOrganizationalUnitId) })
                .UnwrapValues()
                .Where(fa => !fa.IsDeleted)
                .ToDictionary(fa => fa.Number);
        }

        /// <summary>
        /// Returns the loaded account with the given number and throws InvalidOperationException
        /// naming the number when it is not loaded; it needs FetchFinancialAccounts to have run
        /// first.
        /// </summary>
        private FinancialAccount GetAccountByNumber(int accountNumber)
        {
            if (!this._financialAccounts.TryGetValue(accountNumber, out var account))
            {
                throw new InvalidOperationException($"{nameof(FinancialAccount)} with {nameof(FinancialAccount.Number)} = {accountNumber} does not exist");
            }

            return account;
        }
    }
}
