/*
 * Synchronizes invoice line items read from an OLE DB source with the invoice items held by the
 * invoice API, building on a shared financial-items import base. Source rows and destination items
 * are matched on a key made of the invoice identifier, '@' and the line order, so the source and
 * destination identifier methods must produce the same format. GetDestinationList loads the
 * referenced invoices into _invoices, and PerformItemUpdate reads them later, so it has to run
 * before PersistNew or PersistUpdated. Both persist paths turn a row into a create or change model
 * update in GetModelUpdates, then send it to its parent invoice as one UpdateInvoice command per
 * line.
 */
using System.Collections.Generic;
using System.Linq;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Common;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Service;
using Qualara.Financial.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseFinancialAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Properties;
using Qualara.Inventory.Web.ServiceClients;
using Error = Qualara.Core.Contract.Api.Response.Error;
using Qualara.SyncTool.Sync.Extensions;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Extensions;
using System;
using Qualara.SyncTool;

namespace Qualara.SyncTool.Actions.InvoiceItemsImportAction
{
    /// <summary>
    /// Supplies the invoice-specific parts of the import: reading the invoice identifier, loading
    /// existing invoices, building the matching keys, and saving lines through the invoice client.
    /// </summary>
    public class InvoiceItemsImport :
        BaseFinancialItemsImport<ExternalInvoiceItem, Financial.Web.ServiceClients.InvoiceItem>
    {
        private readonly IInvoiceApiServiceClient _invoiceApiServiceClient;
        /// <summary>
        /// Invoices loaded by GetDestinationList, keyed by invoice identifier. PerformItemUpdate
        /// finds each line's parent invoice here, so a line whose invoice was not loaded is
        /// reported as not found.
        /// </summary>
        private Dictionary<string, Invoice> _invoices;
        /// <summary>
        /// The same invoices keyed by Id, used only to attach each loaded item to its parent
        /// invoice.
        /// </summary>
        private Dictionary<int, Invoice> _invoicesById;

        public InvoiceItemsImport(ModelController modelController,
            BaseOleDbImportOptions importOptions)
            : base(modelController, importOptions)
        {
            // The cast requires AppContainer to be an IQualaraAppContainer; otherwise construction
            // throws InvalidCastException.
            _invoiceApiServiceClient = ((IQualaraAppContainer)AppContainer).Resolve<IInvoiceApiServiceClient>();
        }

        protected override Dictionary<string, ExternalInvoiceItem> GetSourceList(out bool moreRows,
        HashSet<string> allIdentifiersInSource)
        {
            moreRows = false;
            // GetSourceData fills the fields shared by all financial items, and the invoice
            // identifier is read separately because only invoice lines have it. The returned flag
            // reports whether GetSourceData produced data for the record.
            List<ExternalInvoiceItem> data = this._oleDbDataRetriever.Process((record, externalInvoiceItem) =>
            {
                var productSalesData = GetSourceData(record, externalInvoiceItem);

                externalInvoiceItem.InvoiceIdentifier = record.GetStringOrNull(InvoiceItemsImportAction.InvoiceIdentifier);
                return productSalesData != null;
            }, out moreRows);

            // ToDictionary at the end throws ArgumentException on any repeated invoice@order key,
            // so duplicates must be gone by then.
            data = RemoveDuplicates(data, allIdentifiersInSource);


            if (!allIdentifiersInSource.Any())
            {
                // if the source holds no rows, fetch the default product configured in the mapping
                var textProductIdentifier = _importOptions.GetKnownDataSourceMapping(
                    BaseFinancialItemImportAction.ProductIdentifier)?.ValueIfNull;

                // Nothing is fetched when the mapping has no fallback value. GetModelUpdates reads
                // the same fallback again when a line's own product cannot be found.
                if (!string.IsNullOrEmpty(textProductIdentifier))
                {
                    _textProduct = new ExternalInvoiceItem()
                    {
                        ProductIdentifier = textProductIdentifier
                    };

                    FetchProducts(new[] { _textProduct }.ToList());
                }
            }

            // Products and instances are loaded here so that GetModificationInfo and
            // GetModelUpdates can resolve them from the _products and _productInstances caches.
            FetchProducts(data);
            FetchProductInstances(data);

            // For example, invoice INV-7 with item order 2 is keyed as INV-7@2.
            return data.ToDictionary(sl => GetSourceIdentifier(sl), sl => sl);
        }

        protected override IList<Financial.Web.ServiceClients.InvoiceItem> GetDestinationList(HashSet<string> identifiersToFetch)
        {
            // Both maps are reset on every call, so the early returns below leave empty maps
            // rather than those of an earlier call. Any line saved afterwards then fails with
            // invoice not found.
            _invoices = new Dictionary<string, Invoice>();
            _invoicesById = new Dictionary<int, Invoice>();

            if (!identifiersToFetch.Any())
            {
                return new List<Financial.Web.ServiceClients.InvoiceItem>();
            }

            // The invoice part is everything before the first '@', so INV-7@2 gives INV-7. A key
            // without '@', or one starting with '@' (index 0), yields null and is dropped.
            // Distinct then requests each invoice once.
            var invoiceIdentifiersToFetch = identifiersToFetch.Select(id =>
            {
                if (id.IndexOf('@') > 0)
                    return id.Substring(0, id.IndexOf('@'));
                return null;
            }).Where(identifier => !string.IsNullOrEmpty(identifier)).Distinct().ToList();

            if (invoiceIdentifiersToFetch.IsEmpty())
            {
                return new List<Financial.Web.ServiceClients.InvoiceItem>();
            }

            // All invoice properties are requested because the items and their financial,
            // inventory and location data are compared against this response.
            var response = _invoiceApiServiceClient.GetInvoicesByIdentifiers(
                new GetInvoicesByIdentifiersRequest()
                {
                    Identifiers = invoiceIdentifiersToFetch,
                    PropertiesToLoad = InvoiceProperties.All
                });

            // Only results with the Success code are kept, so an identifier that fails to load
            // simply gets no entry. ToDictionary throws if two returned invoices share an
            // Identifier.
            _invoices = response.UnwrapValue()
                               .Where(res => res.ResultCode == GetResultCode.Success)
                               .Select(res => res.UnwrapValue())
                               .ToList()
                               .ToDictionary(invoice => invoice.Identifier, invoice => invoice);

            _invoicesById = _invoices.ToDictionary(invoice => invoice.Value.Id, invoice => invoice.Value);

            // Flattens the items of every loaded invoice into one list of destination items.
            var result = _invoices.SelectMany(so =>
                                                  so.Value.InvoiceItems).ToList();

            // set invoice for each invoice item
            foreach (var salesOrderItem in result)
            {
                // Attaching the parent is needed because GetDestinationIdentifier reads
                // dest.Invoice.Identifier. The indexer throws KeyNotFoundException if an item's
                // InvoiceId is not among the loaded invoices.
                salesOrderItem.Invoice = _invoicesById[salesOrderItem.InvoiceId];
            }

            return result;
        }

        protected override string GetDestinationIdentifier(Financial.Web.ServiceClients.InvoiceItem dest)
        {
            // Must match the format of GetSourceIdentifier: an item of invoice INV-7 with Order 2
            // pairs with the source row INV-7@2.
            return dest.Invoice.Identifier + "@" + dest.Order;
        }

        protected override string GetSourceIdentifier(ExternalInvoiceItem src)
        {
            // A null InvoiceIdentifier concatenates as empty text and gives a key such as @2.
            // GetDestinationList drops such keys, so that row never matches an existing item.
            return src.InvoiceIdentifier + "@" + src.ItemOrder;
        }

        /// <summary>
        /// Records each compared field as a source value against a destination value. Money amounts
        /// are rounded on both sides, and account numbers are cast to decimal? so that both sides
        /// have the same type.
        /// </summary>
        protected override void GetModificationInfo(ExternalInvoiceItem source, Financial.Web.ServiceClients.InvoiceItem destination,
                    BaseModificationInfo modificationInfo)
        {
            // COMPARE EXISTING TO SOURCE DATA

            // Current manual discount
            modificationInfo.AddModificationInfo(BaseFinancialItemImportAction.ManualDiscountAmount, source.ManualDiscountAmount,
                destination.ManualDiscountAmount.GetRoundedMoneyAmount());

            // Present account for contra account
            modificationInfo.AddModificationInfo(BaseFinancialItemImportAction.ContraAccountAccountNumber,
                 (decimal?)source.ContraAccountAccountNumber,
                (decimal?)destination.ContraAccountSettings?.ContraAccountNumber);

            // Invoice line text
            modificationInfo.AddModificationInfo(BaseFinancialItemImportAction.DisplayName, (object)source.DisplayName,
                (object)destination.InventoryItemData.DisplayName);

            // Specific discount account for given item
            modificationInfo.AddModificationInfo(BaseFinancialItemImportAction.DiscountAccountNumber,
                (decimal?)source.DiscountAccountNumber,
                (decimal?)destination.FinancialData.DiscountAccountNumber);

            // Specific sale account for given item
            modificationInfo.AddModificationInfo(BaseFinancialItemImportAction.SaleFinancialAccountNumber,
                (decimal?)source.SaleFinancialAccountNumber,
                (decimal?)destination.FinancialData.SaleFinancialAccountNumber);

            // Specific account for used VAT 
            modificationInfo.AddModificationInfo(BaseFinancialItemImportAction.UsedVatFinancialAccountNumber,
                 (decimal?)source.UsedVatFinancialAccountNumber,
                (decimal?)destination.FinancialData.UsedVatFinancialAccountNumber);

            // Se meaning of Vat rate. Configured or actual vat rate. 
            modificationInfo.AddModificationInfo(BaseFinancialItemImportAction.UsedVatRate, source.UsedVatRate,
                destination.FinancialData.UsedVatRate);

            // VAT account number
            modificationInfo.AddModificationInfo(BaseFinancialItemImportAction.VatAccountNumber, (decimal?)source.VatAccountNumber,
                (decimal?)destination.FinancialData.VatAccountNumber);

            // Current VAT rate
            modificationInfo.AddModificationInfo(BaseFinancialItemImportAction.VatRate, source.VatRate,
                destination.FinancialData.VatRate);

            // Is vat exempt
            modificationInfo.AddModificationInfo(BaseFinancialItemImportAction.IsExemptVat, (object)source.IsExemptVat,
                (object)destination.IsExemptVat);

            // Current sales item stock location
            if (!string.IsNullOrEmpty(source.LocationDisplayName) && 
            _productLocations.TryGetValue(source.LocationDisplayName, out ProductLocation? location))
            {
                // The location is compared by the display name of the resolved ProductLocation,
                // and only when the source name is found in _productLocations. An empty or unknown
                // name adds no entry.
                modificationInfo.AddModificationInfo(BaseFinancialItemImportAction.LocationDisplayName, (object)location.DisplayName,
                                        (object)destination.Location?.DisplayName);
            }

            // price
            modificationInfo.AddModificationInfo(BaseFinancialItemImportAction.Price, 
                                    source.Price.GetRoundedMoneyAmount(), destination.Price.GetRoundedMoneyAmount());

            // quantity
            modificationInfo.AddModificationInfo(BaseFinancialItemImportAction.Quantity, source.Quantity,
                destination.Quantity);

            // product
            modificationInfo.AddModificationInfo(BaseFinancialItemImportAction.ProductIdentifier, 
                (object)source.ProductIdentifier,(object)destination.InventoryItemData.ProductIdentifier);
            
            // When the instance identifier resolves, its Id is compared with the destination's
            // InstanceId. An unresolved instance adds nothing, and the destination's ProductKind
            // enum is turned into its name to compare with the source text.
            if (!string.IsNullOrEmpty(source.InstanceIdentifier) && _productInstances.TryGetValue(source.InstanceIdentifier, out ProductInstance? instance))
            {
                modificationInfo.AddModificationInfo(BaseFinancialItemImportAction.ProductIdentifier,
                    (decimal?)instance.Id, (decimal?)destination.InventoryItemData.InstanceId);
            }

            // product
            modificationInfo.AddModificationInfo(BaseFinancialItemImportAction.ProductKind, 
                (object)source.ProductKind, (object)Enum.GetName(typeof(ProductKind), destination.InventoryItemData.ProductKind));
        }

        /// <summary>
        /// Lists the values of a row that has no matching destination item, after the base class
        /// adds its shared values. ItemOrder and InvoiceIdentifier are included because they make
        /// up the row's key.
        /// </summary>
        protected override void GetNewValues(ExternalInvoiceItem source, BaseModificationInfo modificationInfo)
        {
            base.GetNewValues(source, modificationInfo);

            // add non modifiable existing order info
            modificationInfo.AddNewInfo(BaseFinancialItemImportAction.ItemOrder, source.ItemOrder);

            //ID of doc
            modificationInfo.AddNewInfo(InvoiceItemsImportAction.InvoiceIdentifier, source.InvoiceIdentifier);

            // Specific contra account for given item
            modificationInfo.AddNewInfo(BaseFinancialItemImportAction.ContraAccountAccountNumber, (object)source.ContraAccountAccountNumber);

            // Invoice line text
            modificationInfo.AddNewInfo(BaseFinancialItemImportAction.DisplayName, source.DisplayName);

            // Specific discount account for given item
            modificationInfo.AddNewInfo(BaseFinancialItemImportAction.DiscountAccountNumber, (object)source.DiscountAccountNumber);

            // Specific sale account for given item
            modificationInfo.AddNewInfo(BaseFinancialItemImportAction.SaleFinancialAccountNumber, (object)source.SaleFinancialAccountNumber);

            // Specific account for used VAT 
            modificationInfo.AddNewInfo(BaseFinancialItemImportAction.UsedVatFinancialAccountNumber, (object)source.UsedVatFinancialAccountNumber);

            // Specific used VAT rate
            modificationInfo.AddNewInfo(BaseFinancialItemImportAction.UsedVatRate, source.UsedVatRate);

            // VAT account number
            modificationInfo.AddNewInfo(BaseFinancialItemImportAction.VatAccountNumber, (object)source.VatAccountNumber);

            // VAT rate
            modificationInfo.AddNewInfo(BaseFinancialItemImportAction.VatRate, source.VatRate);

            // Is VAT exempt
            modificationInfo.AddNewInfo(BaseFinancialItemImportAction.IsExemptVat, source.IsExemptVat);

            // Stock location
            modificationInfo.AddNewInfo(BaseFinancialItemImportAction.LocationDisplayName, source.LocationDisplayName);

            // manual discount
            modificationInfo.AddNewInfo(BaseFinancialItemImportAction.ManualDiscountAmount, source.ManualDiscountAmount);

            // price
            modificationInfo.AddNewInfo(BaseFinancialItemImportAction.Price, source.Price);

            // quantity
            modificationInfo.AddNewInfo(BaseFinancialItemImportAction.Quantity, source.Quantity);

            // product
            modificationInfo.AddNewInfo(BaseFinancialItemImportAction.ProductDisplayName, source.ProductDisplayName);

            // product
            modificationInfo.AddNewInfo(BaseFinancialItemImportAction.ProductIdentifier, source.ProductIdentifier);
            modificationInfo.AddNewInfo(BaseFinancialItemImportAction.InstanceIdentifier, source.InstanceIdentifier);

            // product
            modificationInfo.AddNewInfo(BaseFinancialItemImportAction.ProductKind, source.ProductKind);
        }

        /// <summary>
        /// Appends one create or change update for a line to modelUpdates. If the product cannot be
        /// resolved, it adds an error and appends nothing, which PerformItemUpdate then reports as
        /// Line not saved.
        /// </summary>
        private void GetModelUpdates(ExternalInvoiceItem source,
                                List<IModelUpdateContract<InvoiceModificationContext>> modelUpdates,
                                BaseModificationInfo modificationInfo, int? destinationId = null)
        {
            // find contra account
            FinancialAccount? contraAccount = null;
            // The contra account is looked up only when that field changed; a null number is
            // looked up as 0. If the field is unchanged or the number is unknown, contraAccount
            // stays null and no contra account settings are sent.
            if (modificationInfo.IsFieldModified(BaseFinancialItemImportAction.ContraAccountAccountNumber))
            {
                _financialAccounts.TryGetValue(source.ContraAccountAccountNumber.GetValueOrDefault(),
                               out contraAccount);
            }

            Optional<SaleContraAccountSettings>? contraAccountSettings =
                (contraAccount == null) ? null :
                    new Optional<SaleContraAccountSettings>()
                    {
                        Value = new SaleContraAccountSettings()
                        {  
                            ContraAccountNumber = contraAccount.Number
                        }
                    };

            // Missing discount and sale account numbers become 0, while the VAT account, used VAT
            // account and both rates are passed through unchanged.
            var financialData = new SalesItemFinancialData
            {
                VatRate = source.VatRate,
                DiscountAccountNumber = source.DiscountAccountNumber.GetValueOrDefault(),
                UsedVatRate = source.UsedVatRate,
                VatAccountNumber = source.VatAccountNumber,
                SaleFinancialAccountNumber = source.SaleFinancialAccountNumber.GetValueOrDefault(),
                UsedVatFinancialAccountNumber = source.UsedVatFinancialAccountNumber
            };

            // The location is null when the name is empty or not in _productLocations; otherwise
            // it carries the resolved location's name, Id and unit.
            StockLocation? location = string.IsNullOrEmpty(source.LocationDisplayName) || !_productLocations.TryGetValue(source.LocationDisplayName, out ProductLocation? productLocation) ? null : 
                                    new StockLocation()
                                        {
                                            DisplayName = productLocation.DisplayName,
                                            LocationId = productLocation.Id,
                                            OrganizationalUnitId = productLocation.OrganizationalUnitId
                                        };
            
            var textProductIdentifier = _importOptions.GetKnownDataSourceMapping(
                BaseFinancialItemImportAction.ProductIdentifier)?.ValueIfNull;

            // The line's own product is tried first, with a null identifier looked up as empty
            // text. Only if that fails is the mapping fallback tried, upper-cased before the
            // lookup.
            _products.TryGetValue(source.ProductIdentifier ?? "", out ProductPageEntry? product);
            if (product == null && !string.IsNullOrEmpty(textProductIdentifier))
            {
                _products.TryGetValue(textProductIdentifier.ToUpper(), out product);
            }

            if (product == null)
            {
                modificationInfo.AddError(string.Format(Resource.ErrProductNotFound, source.ProductIdentifier));
                return;
            }

            // A missing ProductKind defaults to Stock. If the text does not parse, TryParse leaves
            // productKind at the enum's default value.
            Enum.TryParse<ProductKind>(source.ProductKind ?? ProductKind.Stock.ToString(), out var productKind);
            int? productInstanceId = string.IsNullOrEmpty(source.InstanceIdentifier) || !_productInstances.TryGetValue(source.InstanceIdentifier, out ProductInstance? productInstance) ? null : productInstance.Id;
            
            // Product settings are requested from the product service once for every line, and
            // they set the allow-flags of the inventory data.
            ProductInfo productInfo = _productApiService.GetProductInfo(
                    new GetProductInfoRequest() { Id = product.Product.Id }).UnwrapValue().GetValueOrDefault();

            var inventoryData = new SalesItemInventoryData()
            {
                ProductId = product.Product.Id,
                ProductIdentifier = product.Product.Identifier,
                DisplayName = source.DisplayName,
                ProductKind = productKind,
                IsCustomDisplayNameAllowed = productInfo.AllowCustomDisplayName,
                IsPriceChangeAllowed = productInfo.IsPriceChangeAllowed,
                IsFractionalQuantityAllowed = productInfo.IsFractionalQuantityAllowed,
                IsUserDefinedPriceAllowed = productInfo.IsPriceChangeAllowed,
                InstanceId = productInstanceId,
                CostPrice = source.CostPrice,
                IsProductInstanceRequired = productInfo.IsInstanceRequired,
            };

            // New lines carry their Order so that they land under the matching key. In both
            // branches, IsExemptVat comes from the absence of a VAT rate rather than from
            // source.IsExemptVat, so a line with a null VatRate is sent as exempt.
            if (modificationInfo.IsNew)
            {
                modelUpdates.Add(new CreateInvoiceItemModelUpdate
                {
                    ContraAccountSettings = contraAccountSettings,
                    FinancialData = financialData,
                    Location = location == null? null : Optional.New<StockLocation>(location),
                    Order = source.ItemOrder,
                    Price = source.Price,
                    IsExemptVat = Optional.New<bool>(!source.VatRate.HasValue),
                    Quantity = source.Quantity,
                    InventoryItemData = inventoryData,
                    ManualDiscountAmount = source.ManualDiscountAmount.GetValueOrDefault()
                });
            }
            else
            {
                // The change update wraps each field in Optional and targets the existing item by
                // ItemId. destinationId!.Value throws InvalidOperationException if this branch is
                // reached without a destination id.
                modelUpdates.Add(new ChangeInvoiceItemModelUpdate
                {
                    ContraAccountSettings = contraAccountSettings,
                    FinancialData = Optional.New<SalesItemFinancialData>(financialData),
                    Location = location == null ? null : Optional.New<StockLocation>(location),
                    Price = Optional.New<decimal>(source.Price),
                    IsExemptVat = Optional.New<bool>(!source.VatRate.HasValue),
                    Quantity = Optional.New<decimal>(source.Quantity),
                    InventoryItemData = Optional.New<SalesItemInventoryData>(inventoryData),
                    ManualDiscountAmount = Optional.New<decimal>(source.ManualDiscountAmount.GetValueOrDefault()),
                    ItemId = destinationId!.Value
                });
            }
        }

        /// <summary>
        /// Saves each new row separately, so a failing line does not stop the others. Results use
        /// the GetSourceIdentifier key, and Add throws if two rows share one.
        /// </summary>
        protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalInvoiceItem> source)
        {
            var results = new Dictionary<string, OperationResult>();
            foreach (var src in source)
            {
                var operationResult = new OperationResult();
                results.Add(GetSourceIdentifier(src), operationResult);

                List<IModelUpdateContract<InvoiceModificationContext>> modelUpdates = new();
                // The row's modification info must already be in _currentModificationInfos;
                // otherwise the indexer throws KeyNotFoundException.
                var modificationInfo = _currentModificationInfos[GetSourceIdentifier(src)];
                GetModelUpdates(src, modelUpdates, modificationInfo);

                this.PerformItemUpdate(src, modelUpdates, operationResult);
            }

            return results;
        }

        /// <summary>
        /// Sends a line's updates to its parent invoice as a single UpdateInvoice command,
        /// recording any problem in operationResult instead of throwing.
        /// </summary>
        private void PerformItemUpdate(ExternalInvoiceItem src,
                                    List<IModelUpdateContract<InvoiceModificationContext>> modelUpdates,
                                    OperationResult operationResult)
        {
            // An empty list means GetModelUpdates rejected the line, for example because its
            // product was not found.
            if (modelUpdates.IsEmpty())
            {
                operationResult.Add(new Error(ErrorCode.NotExists, "Line not saved", ""));
                return;
            }
            // get invoice id
            if (string.IsNullOrEmpty(src.InvoiceIdentifier))
            {
                operationResult.Add(new Error(ErrorCode.NotExists, Resource.ErrInvoiceIdentifierMissing, ""));
                return;
            }

            // The parent must be among the invoices loaded by GetDestinationList. An invoice
            // missing from the API gets an internal error, so lines never create invoices.
            if (_invoices.TryGetValue(src.InvoiceIdentifier, out Invoice? sales))
            {
                var changeSalesResponse =
                    _invoiceApiServiceClient.UpdateInvoice(new UpdateInvoiceCommand()
                    {
                        EntityId = sales.Id,
                        ModelUpdates = modelUpdates
                    });
                // The service error is copied into the result. On success the result is left
                // without errors.
                if (changeSalesResponse.IsFailed)
                {
                    operationResult.Add(changeSalesResponse.Error);
                    return;
                }
            }
            else
            {
                operationResult.Add(new Error(ErrorCode.InternalError, "Invoice " + src.InvoiceIdentifier + " not found", ""));
                return;
            }
        }

        /// <summary>
        /// Passing the destination item's Id lets GetModelUpdates build a change update for that
        /// item, which is then sent the same way as new lines.
        /// </summary>
        protected override OperationResult PersistUpdated(BaseModificationInfo modificationModel, ExternalInvoiceItem source,
            Financial.Web.ServiceClients.InvoiceItem destination)
        {
            var operationResult = new OperationResult();
            List<IModelUpdateContract<InvoiceModificationContext>> modelUpdates = new();
            GetModelUpdates(source, modelUpdates, modificationModel, destination.Id);

            this.PerformItemUpdate(source, modelUpdates, operationResult);

            return operationResult;
        }
    }
}
