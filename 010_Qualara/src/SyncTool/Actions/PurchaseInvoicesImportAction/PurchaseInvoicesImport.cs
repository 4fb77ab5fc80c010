/*
 * Carries one externally sourced purchase invoice item, adding supplier identifier and supplier
 * invoice number to the inherited financial item fields.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api.Addresses;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Financial.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseFinancialAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Extensions;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Qualara.SyncTool.Actions.PurchaseInvoicesImportAction
{
    /// <summary>
    /// Generic arguments bind the external row type, the API entity, the field-diff container and
    /// the OLE DB options used by the base import.
    /// </summary>
    public class PurchaseInvoicesImport(ModelController modelController, BaseOleDbImportOptions importOptions) : BaseEntityImportV2<ExternalPurchaseInvoice, PurchaseInvoice, BaseModificationInfo, BaseOleDbImportOptions>(modelController, importOptions)
    {
        #region Private fields

        /// <summary>
        /// Expression-bodied, so the client is resolved from AppContainer again on every access
        /// rather than held in a field.
        /// </summary>
        private IPurchaseInvoiceApiServiceClient _purchaseInvoiceApiServiceClient => ((IQualaraAppContainer)AppContainer).Resolve<IPurchaseInvoiceApiServiceClient>();

        private IActorApiServiceClient _actorApiServiceClient => ((IQualaraAppContainer)AppContainer).Resolve<IActorApiServiceClient>();

        private ICurrencyApiServiceClient _currencyApiServiceClient => ((IQualaraAppContainer)AppContainer).Resolve<ICurrencyApiServiceClient>();

        /// <summary>
        /// Empty until Init runs, so a ByCode lookup made before Init finds no currency.
        /// </summary>
        private IList<Currency> _currencies = new List<Currency>();

        /// <summary>
        /// Suppliers keyed by supplier identifier, kept across batches so FetchSuppliers only
        /// requests unseen identifiers. Identifiers whose lookup failed are never stored, so they
        /// are requested again in each later batch that contains them.
        /// </summary>
        private readonly Dictionary<string, Actor> _suppliers = [];

        #endregion

        #region BaseImport overrides 

        protected override void Init()
        {
            // Base initialisation runs first, ahead of any API client use here.
            base.Init();

            // One call loads every currency; GetModificationInfo and GetModelUpdates then look
            // codes up in memory.
            _currencies = _currencyApiServiceClient.GetCurrencies(new GetCurrenciesRequest()).UnwrapValues().ToList();
        }

        protected override Dictionary<string, ExternalPurchaseInvoice> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource)
        {
            // An out parameter must be assigned on every path; the Process call below sets the
            // real value.
            moreRows = false;

            // GetSourceData maps each record and returns whether the row carries both halves of
            // the business key.
            var sourceList = _oleDbDataRetriever.Process((reader, externalPurchaseInvoice) => { return GetSourceData(externalPurchaseInvoice, reader); }, out moreRows);

            // Must come before ToDictionary: GetSourceIdentifier reads supplier ids from the
            // cache, so a supplier that was not fetched yields a key with a null actor id.
            FetchSuppliers(sourceList);

            sourceList = RemoveDuplicates(sourceList, allIdentifiersInSource);

            // ToDictionary throws if two rows still produce the same key after RemoveDuplicates.
            return sourceList.ToDictionary(GetSourceIdentifier, sl => sl);
        }

        /// <summary>
        /// Gets destination entity list for a given identifier list
        /// </summary>
        protected override IList<PurchaseInvoice> GetDestinationList(HashSet<string> identifiersToFetch)
        {
            var result = new List<PurchaseInvoice>();

            foreach (var identifier in identifiersToFetch)
            {
                // Identifiers that do not parse into supplier id and reference are skipped without
                // any error.
                if (PurchaseInvoiceBusinessKey.TryParse(identifier, out var supplierActorId, out var supplierReference))
                {
                    // One API call per identifier. Every invoice returned for that supplier and
                    // reference is kept, so one key can match several destination invoices.
                    var invoices = _purchaseInvoiceApiServiceClient.GetPurchaseInvoicesBySupplierReference(new GetPurchaseInvoicesBySupplierReferenceRequest
                    {
                        SupplierActorId = supplierActorId,
                        SupplierReference = supplierReference
                    }).UnwrapValue();
                    result.AddRange(invoices);
                }
            }

            return result;
        }

        protected override string GetDestinationIdentifier(PurchaseInvoice dest)
        {
            // A destination without a supplier passes a null actor id into the key.
            return PurchaseInvoiceBusinessKey.Build(dest.Supplier?.ActorId, dest.SupplierReference);
        }

        protected override string GetSourceIdentifier(ExternalPurchaseInvoice src)
        {
            // Null when the identifier is empty or the supplier is not in the cache.
            int? supplierActorId = GetSupplier(src.SupplierIdentifier)?.Id;
            return PurchaseInvoiceBusinessKey.Build(supplierActorId, src.SupplierInvoiceNumber);
        }

        /// <summary>
        /// Used to determinate modified fields and update model on destination entity
        /// </summary>
        protected override void GetModificationInfo(ExternalPurchaseInvoice source, PurchaseInvoice destination, BaseModificationInfo baseModificationInfo)
        {
            // The same cached supplier feeds both the supplier comparison and the address check
            // below.
            var supplier = GetSupplier(source.SupplierIdentifier);

            // Supplier
            bool needToSetAddress = string.IsNullOrEmpty(destination.Address?.AddressLine1) && supplier?.Addresses?.Any() == true;

            // When the destination has no first address line and the supplier has addresses, the
            // destination value is passed as null. Since the supplier exists, its id is non-null,
            // so the pair differs even if the actor ids match, and the supplier with its address
            // is sent again.
            baseModificationInfo.AddModificationInfo(
                fieldName: ImportPurchaseInvoiceAction.SupplierIdentifier,
                sourceValue: (decimal?)supplier?.Id,
                destValue: needToSetAddress ? null : (decimal?)destination.Supplier?.ActorId);

            baseModificationInfo.AddModificationInfo(
                fieldName: ImportPurchaseInvoiceAction.SupplierInvoiceNumber,
                sourceValue: source.SupplierInvoiceNumber,
                destValue: destination.SupplierReference);

            baseModificationInfo.AddModificationInfo(
                fieldName: ImportPurchaseInvoiceAction.InvoiceDate,
                sourceValue: source.InvoiceDate,
                destValue: destination.InvoiceDate);

            // The source due date is compared against the destination's payment date.
            baseModificationInfo.AddModificationInfo(
                fieldName: ImportPurchaseInvoiceAction.DueDate,
                sourceValue: source.DueDate,
                destValue: destination.PaymentDate);

            // ByCode yields null for an unknown code; -1 replaces it so the source value still
            // differs from a null destination currency id.
            var currency = _currencies.ByCode(source.CurrencyCode);
            baseModificationInfo.AddModificationInfo(
                fieldName: ImportPurchaseInvoiceAction.CurrencyCode,
                sourceValue: currency?.Id ?? -1,
                destValue: destination.Currency?.CurrencyId,
                warnOnError: true);

            baseModificationInfo.AddModificationInfo(
                 fieldName: ImportPurchaseInvoiceAction.CurrencyRate,
                 sourceValue: source.CurrencyRate,
                 destValue: destination.Currency?.Rate);

            baseModificationInfo.AddModificationInfo(
                fieldName: ImportPurchaseInvoiceAction.ExpectedTotal,
                sourceValue: source.ExpectedTotal,
                destValue: destination.ExpectedTotal);

            baseModificationInfo.AddModificationInfo(
                fieldName: ImportPurchaseInvoiceAction.InternalNote,
                sourceValue: source.InternalNote,
                destValue: destination.Note);
        }

        /// <summary>
        /// New rows record raw source values, such as the currency code and supplier identifier,
        /// not resolved ids.
        /// </summary>
        protected override void GetNewValues(ExternalPurchaseInvoice source, BaseModificationInfo baseModificationInfo)
        {
            base.GetNewValues(source, baseModificationInfo);

            baseModificationInfo.AddNewInfo(
                ImportPurchaseInvoiceAction.SupplierIdentifier,
                source.SupplierIdentifier);

            baseModificationInfo.AddNewInfo(
                ImportPurchaseInvoiceAction.SupplierInvoiceNumber,
                source.SupplierInvoiceNumber);

            baseModificationInfo.AddNewInfo(
                ImportPurchaseInvoiceAction.InvoiceDate,
                source.InvoiceDate);

            baseModificationInfo.AddNewInfo(
               ImportPurchaseInvoiceAction.DueDate,
               source.DueDate);

            baseModificationInfo.AddNewInfo(
                ImportPurchaseInvoiceAction.CurrencyCode,
                source.CurrencyCode);

            baseModificationInfo.AddNewInfo(
                ImportPurchaseInvoiceAction.CurrencyRate,
                source.CurrencyRate);

            baseModificationInfo.AddNewInfo(
                ImportPurchaseInvoiceAction.ExpectedTotal,
                source.ExpectedTotal);

            baseModificationInfo.AddNewInfo(
                ImportPurchaseInvoiceAction.InternalNote,
                source.InternalNote);
        }

        /// <summary>
        /// Inserts a new purchase invoice. 
        /// The new entity is inserted with state draft and must be explicitly finalized afterwards.
        /// </summary>
        protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalPurchaseInvoice> source)
        {
            // Results are keyed by the same business key the base import uses for source rows.
            var result = new Dictionary<string, OperationResult>();
            foreach (var pruchaseInvoice in source)
            {
                var identifier = GetSourceIdentifier(pruchaseInvoice);
                var operationResult = new OperationResult();
                // Dictionary.Add throws if two source rows share an identifier.
                result.Add(identifier, operationResult);

                var modelUpdates = new List<IModelUpdateContract<PurchaseInvoice>>();
                // The indexer throws if no modification info was stored under this identifier.
                var modificationInfo = _currentModificationInfos[identifier];
                GetModelUpdates(pruchaseInvoice, modelUpdates, modificationInfo);

                // Each invoice is created with its own call; a failure is recorded on its result
                // and the loop continues with the next row.
                var purchaseInvoiceResult = _purchaseInvoiceApiServiceClient.CreatePurchaseInvoice(new CreatePurchaseInvoiceCommand
                {
                    OrganizationalUnitId = OrganizationalUnitId.New(),

                    // We create PruchaseInvoice with draft state so that an importer can update it 
                    // with multiple persists and then explicitly finalize it.
                    DraftState = PurchaseInvoiceState.Draft.New(),
                    ModelUpdates = modelUpdates
                });

                if (purchaseInvoiceResult.IsFailed)
                {
                    operationResult.Errors.Add(purchaseInvoiceResult.Error);
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the same kind of model updates as PersistNew, but applies them to the existing
        /// invoice by its Id.
        /// </summary>
        protected override OperationResult PersistUpdated(BaseModificationInfo modificationModel, ExternalPurchaseInvoice source, PurchaseInvoice destination)
        {
            var operationResult = new OperationResult();

            var modelUpdates = new List<IModelUpdateContract<PurchaseInvoice>>();
            GetModelUpdates(source, modelUpdates, modificationModel);

            // Updates go only to the invoice passed in, even when GetDestinationList returned
            // several with the same key.
            var purchaseInvoiceResult = _purchaseInvoiceApiServiceClient.UpdatePurchaseInvoice(new UpdatePurchaseInvoiceCommand
            {
                EntityId = destination.Id,
                ModelUpdates = modelUpdates
            });

            if (purchaseInvoiceResult.IsFailed)
            {
                operationResult.Add(purchaseInvoiceResult.Error);
            }

            return operationResult;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Updates are appended in a fixed order: invoice fields, then supplier, then currency
        /// last.
        /// </summary>
        private void GetModelUpdates(ExternalPurchaseInvoice source, List<IModelUpdateContract<PurchaseInvoice>> modelUpdates, BaseModificationInfo modificationInfo)
        {
            bool isSupplierModified = modificationInfo.IsFieldModified(ImportPurchaseInvoiceAction.SupplierIdentifier);
            bool isSupplierInvoiceNumberModified = modificationInfo.IsFieldModified(ImportPurchaseInvoiceAction.SupplierInvoiceNumber);
            bool isInvoiceDateModified = modificationInfo.IsFieldModified(ImportPurchaseInvoiceAction.InvoiceDate);
            bool isDueDateModified = modificationInfo.IsFieldModified(ImportPurchaseInvoiceAction.DueDate);
            bool isExpectedTotalModified = modificationInfo.IsFieldModified(ImportPurchaseInvoiceAction.ExpectedTotal);
            bool isNoteModified = modificationInfo.IsFieldModified(ImportPurchaseInvoiceAction.InternalNote);
            bool isCurrencyCodeModified = modificationInfo.IsFieldModified(ImportPurchaseInvoiceAction.CurrencyCode);
            bool isCurrencyRateModified = modificationInfo.IsFieldModified(ImportPurchaseInvoiceAction.CurrencyRate);

            // All five simple fields travel in one update. A field is left null when it is
            // unmodified or, for dates and total, when the source has no value.
            if (isSupplierInvoiceNumberModified ||
                isInvoiceDateModified ||
                isDueDateModified ||
                isExpectedTotalModified ||
                isNoteModified)
            {
                modelUpdates.Add(new ChangePurchaseInvoiceModelUpdate
                {
                    SupplierReference = isSupplierInvoiceNumberModified ? source.SupplierInvoiceNumber.New() : null,
                    InvoiceDate = isInvoiceDateModified && source.InvoiceDate.HasValue ? source.InvoiceDate.New() : null,
                    PaymentDate = isDueDateModified && source.DueDate.HasValue ? source.DueDate.New() : null,
                    ExpectedTotal = isExpectedTotalModified && source.ExpectedTotal.HasValue ? source.ExpectedTotal.Value.New() : null,
                    Note = isNoteModified ? source.InternalNote.New() : null,
                });
            }

            // A modified supplier that is missing from the cache produces a warning and no
            // supplier update.
            if (isSupplierModified)
            {
                var supplier = GetSupplier(source.SupplierIdentifier);
                if (supplier == null)
                {
                    modificationInfo.AddWarning(string.Format(Resource.WarnCannotFetchSupplier, source.SupplierIdentifier));
                }
                else
                {
                    // Only the supplier's first address is copied; with no addresses the update
                    // carries no address.
                    var firstAddress = supplier.Addresses?.FirstOrDefault();
                    var addressDescriptor = firstAddress == null ? null : new AddressDescriptor()
                    {
                        AddressLine1 = firstAddress.AddressLine1,
                        AddressLine2 = firstAddress.AddressLine2,
                        Country = firstAddress.Country,
                        PostalCode = firstAddress.PostalCode,
                        PostalDistrict = firstAddress.PostalDistrict
                    };

                    // Add supplier and address model updates
                    modelUpdates.Add(new SetPurchaseInvoiceSupplierModelUpdate
                    {
                        Actor = new SupplierDescriptor
                        {
                            ActorId = supplier.Id,
                            Identification = source.SupplierIdentifier,
                            FullName = supplier.ActorText
                        }.ToOptionalNullableRefType(),
                        Address = addressDescriptor?.ToOptionalNullableRefType()
                    });
                }
            }

            // Add currency and currency-rate model updates
            // NOTE: Currency update needs to be applied after the amounts are added so that conversion works
            if (isCurrencyCodeModified || isCurrencyRateModified)
            {
                // When only the rate changed, the currency id stays null. For example, a rate
                // change from 1000 to 745 sends Rate 745 with CurrencyId null. The rate is always
                // taken from the source.
                int? currencyId = isCurrencyCodeModified ? _currencies.ByCode(source.CurrencyCode)?.Id : null;

                // The currency update is still added after this warning, with a null currency id.
                if (isCurrencyCodeModified && !currencyId.HasValue)
                {
                    modificationInfo.AddWarning(string.Format(Resource.WarnCurrencyCodeNotFound, source.CurrencyCode));
                }

                modelUpdates.Add(new ChangePurchaseInvoiceCurrencyModelUpdate
                {
                    Currency = new CurrencyInfo()
                    {
                        Rate = source.CurrencyRate,
                        CurrencyId = currencyId
                    }
                });
            }
        }

        private void FetchSuppliers(List<ExternalPurchaseInvoice> sourceList)
        {
            // Distinct, non-empty identifiers not yet cached, so each supplier is requested at
            // most once per batch.
            var idsToFetch = sourceList
                .Select(sl => sl.SupplierIdentifier)
                .Where(id => !string.IsNullOrEmpty(id))
                .Distinct()
                .Where(id => !_suppliers.ContainsKey(id))
                .ToList();

            // Returns early so no API call is made with an empty identifier list.
            if (!idsToFetch.Any())
            {
                return;
            }

            // A single batched call. Addresses are loaded because GetModelUpdates and
            // GetModificationInfo read them, and only actors in the Supplier role are requested.
            var supplierResult = _actorApiServiceClient.GetActorsByIdentifiersCompat(new GetActorsByIdentifiersRequest
            {
                Identifiers = idsToFetch,
                PropertiesToLoad = ActorProperties.FieldSet | ActorProperties.Addresses,
                RoleSystemName = "Supplier"
            }).UnwrapValue();

            // Only lookups with a Success result code are kept. ToDictionary throws if the
            // response repeats a key.
            var supplierDict = supplierResult
                .Where(a => a.ResultCode == GetResultCode.Success)
                .ToList()
                .ToDictionary(a => a.Key, a => a.UnwrapValue());

            _suppliers.AddRange(supplierDict);
        }

        /// <summary>
        /// Reads the cache only and never calls the API.
        /// </summary>
        private Actor GetSupplier(string supplierIdentifier)
        {
            if (string.IsNullOrEmpty(supplierIdentifier))
            {
                return null;
            }

            return !_suppliers.TryGetValue(supplierIdentifier, out var supplier) ? null : supplier;
        }

        private static bool GetSourceData(ExternalPurchaseInvoice externalPurchaseInvoice, IDataRecord reader)
        {
            externalPurchaseInvoice.SupplierIdentifier = reader.GetStringOrNull(ImportPurchaseInvoiceAction.SupplierIdentifier);
            externalPurchaseInvoice.SupplierInvoiceNumber = reader.GetStringOrNull(ImportPurchaseInvoiceAction.SupplierInvoiceNumber);
            externalPurchaseInvoice.InvoiceDate = reader.GetDateTimeOrNull(ImportPurchaseInvoiceAction.InvoiceDate);
            externalPurchaseInvoice.DueDate = reader.GetDateTimeOrNull(ImportPurchaseInvoiceAction.DueDate);
            // A missing currency code falls back to a fixed default code.
            externalPurchaseInvoice.CurrencyCode = reader.GetStringOrNull(ImportPurchaseInvoiceAction.CurrencyCode) ?? "danish_krone";
            // A missing rate defaults to 1000, the same value a zero rate is replaced with below.
            externalPurchaseInvoice.CurrencyRate = reader.GetDecimalOrNull(ImportPurchaseInvoiceAction.CurrencyRate) ?? 1000m;

            // Assume 1000 when current rate is 0. 
            if (externalPurchaseInvoice.CurrencyRate == 0m)
            {
                // After this step a missing rate and a zero rate both end up as 1000.
                externalPurchaseInvoice.CurrencyRate = 1000m;
            }

            externalPurchaseInvoice.ExpectedTotal = reader.GetDecimalOrNull(ImportPurchaseInvoiceAction.ExpectedTotal);
            externalPurchaseInvoice.InternalNote = reader.GetStringOrNull(ImportPurchaseInvoiceAction.InternalNote);

            // Rows lacking a supplier identifier or an invoice number cannot form a business key,
            // so false is returned for them.
            return !string.IsNullOrEmpty(externalPurchaseInvoice.SupplierIdentifier) &&
                   !string.IsNullOrEmpty(externalPurchaseInvoice.SupplierInvoiceNumber);
        }

        #endregion
    }
}
