/*
 * Imports sales orders from an OLE DB source into the sales order service, pairing each source row
 * with the existing order that has the same identifier string. GetSourceList reads and enriches a
 * batch of rows. GetDestinationList loads the matching orders and caches the product instances
 * they refer to. GetModificationInfo and GetNewValues record, field by field, what the import
 * would set. PersistNew creates orders and PersistUpdated changes existing ones, and both turn the
 * modified fields into model updates through GetModelUpdates. The sales order types loaded in Init
 * and the ProductInstances cache are shared state that the comparison and persist steps read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Paging.Util;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseFinancialAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using CurrencyInfo = Qualara.Financial.Web.ServiceClients.CurrencyInfo;

namespace Qualara.SyncTool.Actions.SalesOrdersImportAction
{
    /// <summary>
    /// Source rows and destination orders are paired only by the strings from GetSourceIdentifier
    /// and GetDestinationIdentifier. Both must produce the same text for the same order, or an
    /// existing order is not matched to its row.
    /// </summary>
    public class SalesOrdersImport : BaseFinancialEntityImport<ExternalSalesOrder, SalesOrder>
    {
        /// <summary>
        /// Sales order service client, resolved once at construction. It serves paged reads, single
        /// lookups by identifier, creation and updates.
        /// </summary>
        private readonly ISalesOrderApiServiceClient _salesOrderApiServiceClient;
        /// <summary>
        /// Every sales order type from the service, filled by Init and null until then. Because of
        /// this, the lookups by SystemName in GetModificationInfo, PersistNew and GetModelUpdates
        /// need Init to have run first. SingleOrDefault on this list throws
        /// InvalidOperationException if two types share a SystemName.
        /// </summary>
        private IList<SalesOrderType> _salesOrderTypes;

        /// <summary>
        /// The service client is resolved in the constructor, while the sales order types wait for
        /// Init.
        /// </summary>
        public SalesOrdersImport(ModelController modelController, BaseOleDbImportOptions importOptions) : base(modelController, importOptions)
        {
            _salesOrderApiServiceClient = AppContainer.Resolve<ISalesOrderApiServiceClient>();
        }

        /// <summary>
        /// Loads the sales order types once, after the base initialisation, so each row's type name
        /// can later be matched without another service call.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            ISalesOrderTypeApiServiceClient ssotApi = AppContainer.Resolve<ISalesOrderTypeApiServiceClient>();
            _salesOrderTypes = ssotApi.GetSalesOrderTypes(new GetSalesOrderTypesRequest()).UnwrapValues().ToList();
        }

        /// <summary>
        /// Returns false when the order's State is Completed, Converted, Converting, Aborted or
        /// Discarded, and true for every other state. PersistUpdated uses it to skip such orders
        /// when the completed-orders warning setting is on.
        /// </summary>
        public static bool IsSupportedSalesOrderState(string identifier, SalesOrder destination)
        {
            return !new[]
            {
                SalesOrderState.Completed,
                SalesOrderState.Converted,
                SalesOrderState.Converting,
                SalesOrderState.Aborted,
                SalesOrderState.Discarded
            }.Contains(destination.State);
        }

        /// <summary>
        /// Reads one batch of rows through the OLE DB retriever, which calls the lambda for each
        /// row and reports in moreRows whether more rows follow. The batch is then deduplicated,
        /// its customers and product instances are fetched, and the rows are keyed by their
        /// identifier string for pairing with destination orders.
        /// </summary>
        protected override Dictionary<string, ExternalSalesOrder> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource)
        {
            moreRows = false;
            var allSourcingData = _oleDbDataRetriever.Process(
                (dataReader, externalSalesOrder) =>
                {
                    // The threshold setting is read again for every row and is null when the
                    // parameter has no integer value. GetSourceData fills the shared financial
                    // fields, may change the identifier using this threshold, and returns whether
                    // the row counts as an insert.
                    int? forceIdentifierIntHigherRangeThan =
                        Model.Settings
                        .GetSelectedStepSettings()
                        .GetIntParameterValueOrNull(BaseFinancialEntityImportAction.ForceIdentifierInHigherRangeThan);

                    bool isCurrentValueInsert = GetSourceData(externalSalesOrder, dataReader, forceIdentifierIntHigherRangeThan);
                    // When GetSourceData reports a previous identifier, the model controller is
                    // told of the change from the old identifier to the new one. This happens
                    // before rows are keyed and matched by identifier.
                    if (externalSalesOrder.PreviousIdentifier.HasValue)
                    {
                        ModelController.UpdateIdentifier(
                            externalSalesOrder.PreviousIdentifier.ToString(),
                            externalSalesOrder.Identifier.ToString());
                    }

                    // Only the sales-order-specific columns are read here. Each OrNull getter
                    // leaves the property null when the column has no value, and null then takes
                    // part in the comparisons and in GetModelUpdates as an empty value.
                    externalSalesOrder.PromisedCompletionDate = dataReader.GetDateTimeOrNull(SalesOrdersImportAction.PromisedCompletionDate);
                    externalSalesOrder.SalesOrderType = dataReader.GetStringOrNull(SalesOrdersImportAction.SalesOrderType);
                    externalSalesOrder.ParentSalesOrder = dataReader.GetStringOrNull(SalesOrdersImportAction.ParentSalesOrder);
                    externalSalesOrder.IsCostPriceOrder = dataReader.GetBooleanOrNull(SalesOrdersImportAction.IsCostPriceOrder);
                    externalSalesOrder.MaxTotal = dataReader.GetDecimalOrNull(SalesOrdersImportAction.MaxTotal);

                    // The insert flag comes unchanged from GetSourceData; the extra columns read
                    // above do not affect it.
                    return isCurrentValueInsert;
                },
                out moreRows);

            // ToDictionary below throws ArgumentException if two rows give the same identifier
            // string, so RemoveDuplicates must leave distinct identifiers. Customers and instances
            // are fetched after it, so they are looked up only for the rows that remain.
            allSourcingData = RemoveDuplicates(allSourcingData, allIdentifiersInSource);
            FetchCustomers(allSourcingData);
            FetchInstances(allSourcingData);
            return allSourcingData.ToDictionary(GetSourceIdentifier, sl => sl);
        }

        /// <summary>
        /// Loads, in paged batches, the existing orders whose identifiers are in
        /// identifiersToFetch. It requests the Type property so that destination.Type is present
        /// for the sales order type comparison. It then caches the product instances those orders
        /// point to, which GetModificationInfo needs to turn an instance id into an instance
        /// identifier.
        /// </summary>
        protected override IList<SalesOrder> GetDestinationList(HashSet<string> identifiersToFetch)
        {
            IList<SalesOrder> salesOrders = EntityByPageRetriever.GetByCollectionCriteria(
                identifiersToFetch.ToList(),
                (idsBatch, pageArgs) => new GetSalesOrdersPageRequest
                {
                    Identifiers = Optional.New(idsBatch),
                    PropertiesToLoad = Optional.New(SalesOrderProperties.Type),
                    Offset = pageArgs.Offset,
                    Count = pageArgs.Count
                },
                request =>
                    _salesOrderApiServiceClient
                        .GetSalesOrdersPage(request)
                        .UnwrapValue());

            // The property pattern skips orders with no product instance and instances whose id is
            // null, so Value is only read on ids that exist.
            List<int> productInstanceIds =
                salesOrders
                .Where(so => so.ProductInstance is { ProductInstanceId: not null })
                .Select(so => so.ProductInstance.ProductInstanceId.Value).ToList();

            // Only instances whose Id is not yet in ProductInstances are appended. This keeps one
            // entry per Id, so the later SingleOrDefault lookups by Id do not throw on a repeated
            // instance.
            IEnumerable<ProductInstance> instancesToCache =
                GetProductInstances(productInstanceIds)
                    .Where(ins => ProductInstances.All(cachedIns => cachedIns.Id != ins.Id));

            ProductInstances.AddRange(instancesToCache);
            return salesOrders;
        }

        protected override string GetDestinationIdentifier(SalesOrder dest)
        {
            return dest.Identifier;
        }

        /// <summary>
        /// The identifier is turned into text with ToString, and that text is the dictionary key
        /// and the pairing key. For example, an identifier 1042 becomes "1042" and pairs only with
        /// an order whose Identifier is exactly "1042".
        /// </summary>
        protected override string GetSourceIdentifier(ExternalSalesOrder src)
        {
            return src.Identifier.ToString();
        }

        /// <summary>
        /// The customer is looked up by the source row's customer identifier. The order's current
        /// address is passed along as the fallback for empty address columns.
        /// </summary>
        protected override void GetModificationInfo(ExternalSalesOrder source, SalesOrder destination, BaseModificationInfo baseModificationInfo)
        {
            Actor customer = GetCustomer(source.CustomerIdentifier);
            AddressDescriptor address = destination.Address;

            GetModificationInfo(source, destination, baseModificationInfo, customer, address);
        }

        /// <summary>
        /// Each AddModificationInfo call passes the field key, the value the import would set, and
        /// the order's current value, in that order. For customer fields, a null source value falls
        /// back to the looked-up customer's data. An empty column is therefore compared with what
        /// the customer record holds, not with null.
        /// </summary>
        private void GetModificationInfo(ExternalSalesOrder source, SalesOrder destination, BaseModificationInfo baseModificationInfo, Actor customer, AddressDescriptor address)
        {
            baseModificationInfo.AddModificationInfo(BaseFinancialEntityImportAction.CustomerIdentifier, customer?.Id, destination.Customer?.ActorId);
            baseModificationInfo.AddModificationInfo(BaseFinancialEntityImportAction.CustomerFullName, source.CustomerFullName ?? customer?.ActorText, destination.Customer?.FullName);
            // The fallback uses the customer's first email address, like phones, which also use
            // FirstOrDefault and allow several.
            baseModificationInfo.AddModificationInfo(BaseFinancialEntityImportAction.CustomerEmail, source.CustomerEmail ?? customer?.Emails?.FirstOrDefault()?.Email?.Address, destination.Email);
            baseModificationInfo.AddModificationInfo(BaseFinancialEntityImportAction.CustomerOrganizationIdentifier, source.CustomerOrganizationIdentifier ?? customer?.OrganizationFieldset?.OrganizationalIdentifier, destination.Customer?.OrganizationIdentifier);
            baseModificationInfo.AddModificationInfo(BaseFinancialEntityImportAction.CustomerPhone, source.CustomerPhone ?? customer?.Phones?.FirstOrDefault()?.Phone?.Number, destination.PhoneNumber);
            // Address fields fall back to the order's own address. A null source column therefore
            // puts the same current value on both sides of the comparison.
            baseModificationInfo.AddModificationInfo(BaseFinancialEntityImportAction.AddressLine1, source.AddressLine1 ?? address?.AddressLine1, destination.Address?.AddressLine1);
            baseModificationInfo.AddModificationInfo(BaseFinancialEntityImportAction.AddressLine2, source.AddressLine2 ?? address?.AddressLine2, destination.Address?.AddressLine2);
            baseModificationInfo.AddModificationInfo(BaseFinancialEntityImportAction.PostalCode, source.PostalCode ?? address?.PostalCode, destination.Address?.PostalCode);
            baseModificationInfo.AddModificationInfo(BaseFinancialEntityImportAction.PostalDistrict, source.PostalDistrict ?? address?.PostalDistrict, destination.Address?.PostalDistrict);
            baseModificationInfo.AddModificationInfo(BaseFinancialEntityImportAction.Country, source.Country ?? address?.Country, address?.Country);

            // If ByCode finds no currency for the code, the new value is -1 rather than null, so
            // an unknown code still enters the comparison as a value. GetModelUpdates adds its own
            // warning for the same code.
            Currency currency = Currencies.ByCode(source.CurrencyCode);
            baseModificationInfo.AddModificationInfo(BaseFinancialEntityImportAction.CurrencyCode, (object)(currency?.Id ?? -1), destination.Currency?.CurrencyId, true, null, true);
            baseModificationInfo.AddModificationInfo(BaseFinancialEntityImportAction.CurrencyRate, source.CurrencyRate, destination.Currency?.Rate);
            baseModificationInfo.AddModificationInfo(BaseFinancialEntityImportAction.CustomerReferenceNumber, source.CustomerReferenceNumber, destination.CustomerReferenceNumber);
            baseModificationInfo.AddModificationInfo(BaseFinancialEntityImportAction.InternalNote, source.InternalNote, destination.InternalNoteSource);
            // Only the date part is compared on both sides. A source value that differs from the
            // stored one only in time of day therefore compares as equal.
            baseModificationInfo.AddModificationInfo(BaseFinancialEntityImportAction.InvoiceDate, source.InvoiceDate?.Date, destination.InvoiceDate?.Date);
            baseModificationInfo.AddModificationInfo(SalesOrdersImportAction.IsCostPriceOrder, source.IsCostPriceOrder, destination.IsCostPriceOrder);
            baseModificationInfo.AddModificationInfo(BaseFinancialEntityImportAction.IsExemptVat, source.IsExemptVat, destination.IsExemptVat);
            baseModificationInfo.AddModificationInfo(SalesOrdersImportAction.MaxTotal, source.MaxTotal, destination.MaxTotal);
            baseModificationInfo.AddModificationInfo(BaseFinancialEntityImportAction.OtherPayerIdentifier, source.OtherPayerIdentifier, destination.OtherPayer?.Identification);
            baseModificationInfo.AddModificationInfo(SalesOrdersImportAction.ParentSalesOrder, source.ParentSalesOrder, destination.Parent?.Identifier);
            baseModificationInfo.AddModificationInfo(BaseFinancialEntityImportAction.PaymentTerm, source.PaymentTerm, destination.PaymentTerm?.Identifier);
            baseModificationInfo.AddModificationInfo(BaseFinancialEntityImportAction.PublicNote, source.PublicNote, destination.PublicNoteSource);
            baseModificationInfo.AddModificationInfo(SalesOrdersImportAction.PromisedCompletionDate, source.PromisedCompletionDate, destination.PromisedCompletionDate);
            baseModificationInfo.AddModificationInfo(BaseFinancialEntityImportAction.RequisitionNumber, source.RequisitionNumber, destination.RequisitionNumber);
            baseModificationInfo.AddModificationInfo(BaseFinancialEntityImportAction.Subject, source.Subject, destination.Subject);

            // The source names a type by SystemName while the order holds the type itself, so both
            // sides are compared as type ids. A name that matches no cached type gives null as the
            // new value.
            baseModificationInfo.AddModificationInfo(SalesOrdersImportAction.SalesOrderType, _salesOrderTypes.SingleOrDefault(sot => sot.SystemName == source.SalesOrderType)?.Id, destination.Type?.Id);

            // The order holds only the instance id. The cached instance with that id supplies the
            // Identifier compared with the source's identifier string. If the instance is not in
            // ProductInstances, the current value is null.
            ProductInstance productInstance = destination.ProductInstance?.ProductInstanceId is { } destinationInstanceId
                ? ProductInstances.SingleOrDefault(pi => pi.Id == destinationInstanceId)
                : null;

            baseModificationInfo.AddModificationInfo(BaseFinancialEntityImportAction.RelatedProductInstanceIdentifier, source.RelatedProductInstanceIdentifier, productInstance?.Identifier);
        }

        /// <summary>
        /// Creates one order per source row and returns one OperationResult per identifier;
        /// Dictionary.Add throws if two rows share an identifier. A row ends with an error when its
        /// customer is not found or its type name is unknown. Otherwise its model updates go out
        /// with the create command, and a failed response is recorded on that row's result.
        /// </summary>
        protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalSalesOrder> source)
        {
            Dictionary<string, OperationResult> results = new Dictionary<string, OperationResult>();
            foreach (ExternalSalesOrder src in source)
            {
                OperationResult res = new OperationResult();
                string identifier = GetSourceIdentifier(src);
                results.Add(identifier, res);
                // A missing customer ends the row with an error before any model updates are
                // built, and the loop goes on with the next row.
                if (GetCustomer(src.CustomerIdentifier) == null)
                {
                    res.Add(new Error(ErrorCode.NotExists, string.Format(Resource.WarnCannotFetchCustomer, src.CustomerIdentifier), ""));
                    continue;
                }

                List<IModelUpdateContract<SalesOrder>> modelUpdates = new List<IModelUpdateContract<SalesOrder>>();
                // The indexer throws KeyNotFoundException when no modification info was stored for
                // this identifier, so an entry must exist for every row passed in.
                var modificationInfo = _currentModificationInfos[identifier];
                // The updates are built before the type check. Warnings from GetModelUpdates
                // therefore land in the modification info even when the type error below stops
                // creation.
                GetModelUpdates(src, modelUpdates, modificationInfo);

                SalesOrderType salesOrderType = _salesOrderTypes.SingleOrDefault(sot => sot.SystemName == src.SalesOrderType);
                // For a new order, a non-empty type name with no match is an error that skips the
                // row. For an existing order, GetModelUpdates only adds a warning for the same
                // case.
                if (!string.IsNullOrEmpty(src.SalesOrderType) && salesOrderType == null)
                {
                    res.Add(new Error(ErrorCode.NotExists, "Cannot find sales order type " + src.SalesOrderType, ""));
                    continue;
                }

                // The command carries the row's identifier, ExternalConversion as the reason and
                // the import's organizational unit. The field values themselves travel in
                // ModelUpdates. The type id stays null when no type matched the row's name.
                Response<CreateSalesOrderResult> createRes = _salesOrderApiServiceClient.CreateSalesOrder(
                    new CreateSalesOrderCommand
                    {
                        Identifier = Optional.New(identifier),
                        CreateReason = Optional.New(SalesOrderCreationReason.ExternalConversion),
                        OrganizationalUnitId = Optional.New(OrganizationalUnitId),
                        SalesOrderTypeId = salesOrderType != null ? Optional.New(salesOrderType.Id): null,
                        ModelUpdates = modelUpdates,
                    });
                // Only a failed response adds an error; a successful one leaves this row's result
                // without errors.
                if (createRes.IsFailed)
                {
                    res.Errors.Add(createRes.Error);
                }
            }

            return results;
        }

        /// <summary>
        /// Records the values a new order will receive, after the base values. Unlike
        /// GetModificationInfo, nothing falls back to customer or address data. The currency is
        /// recorded as its code, not as its id.
        /// </summary>
        protected override void GetNewValues(ExternalSalesOrder source, BaseModificationInfo baseModificationInfo)
        {
            base.GetNewValues(source, baseModificationInfo);
            baseModificationInfo.AddNewInfo(BaseFinancialEntityImportAction.CustomerIdentifier, source.CustomerIdentifier);
            baseModificationInfo.AddNewInfo(BaseFinancialEntityImportAction.CustomerFullName, source.CustomerFullName);
            baseModificationInfo.AddNewInfo(BaseFinancialEntityImportAction.CustomerEmail, source.CustomerEmail);
            baseModificationInfo.AddNewInfo(BaseFinancialEntityImportAction.CustomerOrganizationIdentifier, source.CustomerOrganizationIdentifier);
            baseModificationInfo.AddNewInfo(BaseFinancialEntityImportAction.CustomerPhone, source.CustomerPhone);
            baseModificationInfo.AddNewInfo(BaseFinancialEntityImportAction.AddressLine1, source.AddressLine1);
            baseModificationInfo.AddNewInfo(BaseFinancialEntityImportAction.AddressLine2, source.AddressLine2);
            baseModificationInfo.AddNewInfo(BaseFinancialEntityImportAction.PostalCode, source.PostalCode);
            baseModificationInfo.AddNewInfo(BaseFinancialEntityImportAction.PostalDistrict, source.PostalDistrict);
            baseModificationInfo.AddNewInfo(BaseFinancialEntityImportAction.Country, source.Country);
            baseModificationInfo.AddNewInfo(BaseFinancialEntityImportAction.CurrencyCode, source.CurrencyCode);
            baseModificationInfo.AddNewInfo(BaseFinancialEntityImportAction.CurrencyRate, source.CurrencyRate);
            baseModificationInfo.AddNewInfo(BaseFinancialEntityImportAction.CustomerReferenceNumber, source.CustomerReferenceNumber);
            baseModificationInfo.AddNewInfo(BaseFinancialEntityImportAction.InternalNote, source.InternalNote);
            baseModificationInfo.AddNewInfo(BaseFinancialEntityImportAction.InvoiceDate, source.InvoiceDate);
            baseModificationInfo.AddNewInfo(SalesOrdersImportAction.IsCostPriceOrder, source.IsCostPriceOrder);
            baseModificationInfo.AddNewInfo(BaseFinancialEntityImportAction.IsExemptVat, source.IsExemptVat);
            baseModificationInfo.AddNewInfo(SalesOrdersImportAction.MaxTotal, source.MaxTotal);
            baseModificationInfo.AddNewInfo(BaseFinancialEntityImportAction.OtherPayerIdentifier, source.OtherPayerIdentifier);
            baseModificationInfo.AddNewInfo(SalesOrdersImportAction.ParentSalesOrder, source.ParentSalesOrder);
            baseModificationInfo.AddNewInfo(BaseFinancialEntityImportAction.PaymentTerm, source.PaymentTerm);
            baseModificationInfo.AddNewInfo(BaseFinancialEntityImportAction.PublicNote, source.PublicNote);
            baseModificationInfo.AddNewInfo(SalesOrdersImportAction.PromisedCompletionDate, source.PromisedCompletionDate);
            baseModificationInfo.AddNewInfo(BaseFinancialEntityImportAction.RequisitionNumber, source.RequisitionNumber);
            baseModificationInfo.AddNewInfo(BaseFinancialEntityImportAction.Subject, source.Subject);
            baseModificationInfo.AddNewInfo(SalesOrdersImportAction.SalesOrderType, source.SalesOrderType);
            baseModificationInfo.AddNewInfo(BaseFinancialEntityImportAction.RelatedProductInstanceIdentifier, source.RelatedProductInstanceIdentifier);
        }

        /// <summary>
        /// Turns the fields that the modification info marks as modified into up to four model
        /// updates, added in this order: basic order data, customer data, currency, then product
        /// instance. A field not marked modified gets null instead of an Optional. A failed lookup
        /// adds a warning and leaves its own field null without stopping the others.
        /// </summary>
        private void GetModelUpdates(
            ExternalSalesOrder source,
            List<IModelUpdateContract<SalesOrder>> modelUpdates,
            BaseModificationInfo modificationInfo)
        {
            #region Basic sales order data

            bool isCustomerReferenceNumberModified = modificationInfo.IsFieldModified(BaseFinancialEntityImportAction.CustomerReferenceNumber);
            bool isInternalNoteModified = modificationInfo.IsFieldModified(BaseFinancialEntityImportAction.InternalNote);
            bool isInvoiceDateModified = modificationInfo.IsFieldModified(BaseFinancialEntityImportAction.InvoiceDate);
            bool isTaxExemptModified = modificationInfo.IsFieldModified(BaseFinancialEntityImportAction.IsExemptVat);
            bool isOtherPayerModified = modificationInfo.IsFieldModified(BaseFinancialEntityImportAction.OtherPayerIdentifier);
            bool isParentSalesOrderModified = modificationInfo.IsFieldModified(SalesOrdersImportAction.ParentSalesOrder);
            bool isSalesOrderTypeModified = modificationInfo.IsFieldModified(SalesOrdersImportAction.SalesOrderType);
            bool isPaymentTermModified = modificationInfo.IsFieldModified(BaseFinancialEntityImportAction.PaymentTerm);
            bool isPublicNoteModified = modificationInfo.IsFieldModified(BaseFinancialEntityImportAction.PublicNote);
            bool isRequisitionNumberModified = modificationInfo.IsFieldModified(BaseFinancialEntityImportAction.RequisitionNumber);
            bool isSubjectModified = modificationInfo.IsFieldModified(BaseFinancialEntityImportAction.Subject);
            bool isPromisedCompletionDateModified = modificationInfo.IsFieldModified(SalesOrdersImportAction.PromisedCompletionDate);
            bool isCostPriceOrderModified = modificationInfo.IsFieldModified(SalesOrdersImportAction.IsCostPriceOrder);
            bool isMaxTotalModified = modificationInfo.IsFieldModified(SalesOrdersImportAction.MaxTotal);

            // This warning is added whenever a non-empty type name has no match, whether or not
            // the type field is marked modified.
            SalesOrderType salesOrderType = _salesOrderTypes.SingleOrDefault(sot => sot.SystemName == source.SalesOrderType);
            if (!string.IsNullOrEmpty(source.SalesOrderType) && salesOrderType == null)
            {
                modificationInfo.AddWarning(string.Format(Resource.WarnSalesOrderTypeNotFound, source.SalesOrderType), "");
            }

            // The payment term is looked up only when it is marked modified. A source term that is
            // null or not in PaymentTerms gives a warning and no PaymentTerm in the update.
            PaymentTerm paymentTerm = isPaymentTermModified
                ? PaymentTerms.SingleOrDefault(pt => pt.Identifier == source.PaymentTerm)
                : null;
            if (isPaymentTermModified && paymentTerm == null)
            {
                modificationInfo.AddWarning(string.Format(Resource.WarnCannotFetchPaymentTerm, source.PaymentTerm));
            }

            // Any single marked basic field builds the update. A marked field whose lookup failed
            // still counts. For example, a row whose only change is an unknown type name yields an
            // update with every property null.
            bool isBasicDataChanged = isCustomerReferenceNumberModified
                                      || isInternalNoteModified
                                      || isInvoiceDateModified
                                      || isTaxExemptModified
                                      || isCostPriceOrderModified
                                      || isMaxTotalModified
                                      || isOtherPayerModified
                                      || isSalesOrderTypeModified
                                      || isParentSalesOrderModified
                                      || isPaymentTermModified
                                      || isPromisedCompletionDateModified
                                      || isPublicNoteModified
                                      || isRequisitionNumberModified
                                      || isSubjectModified;

            // The other payer uses the same GetCustomer lookup as the customer. The source's
            // identifier string becomes the payer's Identification.
            Actor otherPayer = isOtherPayerModified ? GetCustomer(source.OtherPayerIdentifier) : null;
            if (isOtherPayerModified && otherPayer == null)
                modificationInfo.AddWarning(string.Format(Resource.WarnCannotFetchOtherPayer, source.OtherPayerIdentifier));

            SalesActorDescriptor otherPayerData = isOtherPayerModified && otherPayer != null
                ? new SalesActorDescriptor
                {
                    ActorId = otherPayer.Id,
                    Identification = source.OtherPayerIdentifier,
                    OrganizationIdentifier = otherPayer.OrganizationFieldset?.OrganizationalIdentifier,
                    FullName = otherPayer.ActorText
                }
                : null;

            // Each parent lookup is a separate service call through GetSalesOrder. An empty parent
            // identifier yields null, so a marked change to an empty parent also gives this
            // warning and sets no ParentSalesOrder.
            SalesOrder parentSalesOrder = isParentSalesOrderModified
                ? GetSalesOrder(source.ParentSalesOrder)
                : null;

            if (isParentSalesOrderModified && parentSalesOrder == null)
            {
                modificationInfo.AddWarning(string.Format(Resource.WarnCannotFetchParentSalesOrder, source.ParentSalesOrder));
            }

            // A null IsCostPriceOrder or IsExemptVat is sent as false when marked modified. For
            // example, if a null IsExemptVat against a stored true is marked modified, false is
            // sent. SalesOrderTypeId, OtherPayer, ParentSalesOrder and PaymentTerm are set only
            // when their lookups succeeded.
            ChangeSalesOrderModelUpdate basicDataModelUpdate = !isBasicDataChanged
                ? null
                : new ChangeSalesOrderModelUpdate
                {
                    CustomerReferenceNumber = isCustomerReferenceNumberModified
                        ? Optional.New(source.CustomerReferenceNumber)
                        : null,
                    InternalNoteSource = isInternalNoteModified
                        ? Optional.New(source.InternalNote)
                        : null,
                    InvoiceDate = isInvoiceDateModified
                        ? Optional.New(source.InvoiceDate)
                        : null,
                    IsCostPriceOrder = isCostPriceOrderModified
                        ? Optional.New(source.IsCostPriceOrder ?? false)
                        : null,
                    IsExemptVat = isTaxExemptModified
                        ? Optional.New(source.IsExemptVat ?? false)
                        : null,
                    MaxTotal = isMaxTotalModified
                        ? Optional.New(source.MaxTotal)
                        : null,
                    SalesOrderTypeId = isSalesOrderTypeModified && salesOrderType != null
                        ? Optional.New(salesOrderType.Id)
                        : null,
                    OtherPayer = otherPayerData != null
                        ? Optional.New(otherPayerData)
                        : null,
                    ParentSalesOrder = parentSalesOrder != null
                        ? Optional.New(new ParentSalesOrder
                        {
                            Identifier = parentSalesOrder.Identifier,
                            SalesOrderId = parentSalesOrder.Id
                        })
                        : null,
                    PaymentTerm = paymentTerm != null
                        ? Optional.New(new PaymentTermInfo
                        {
                            Identifier = paymentTerm.Identifier,
                            IsRunningMonth = paymentTerm.IsRunningMonth,
                            PaymentDueDays = paymentTerm.PaymentDueDays
                        })
                        : null,
                    PromisedCompletionDate = isPromisedCompletionDateModified
                        ? Optional.New(source.PromisedCompletionDate)
                        : null,
                    PublicNoteSource = isPublicNoteModified
                        ? Optional.New(source.PublicNote)
                        : null,
                    RequisitionNumber = isRequisitionNumberModified
                        ? Optional.New(source.RequisitionNumber)
                        : null,
                    Subject = isSubjectModified
                        ? Optional.New(source.Subject)
                        : null
                };
            if (basicDataModelUpdate != null)
                modelUpdates.Add(basicDataModelUpdate);

            #endregion

            #region Customer

            // Email and phone only cause the customer lookup. Identifier, organization identifier
            // and full name also rebuild the actor descriptor, and they warn when the customer is
            // missing.
            bool isCustomerModified = modificationInfo.IsFieldModified(BaseFinancialEntityImportAction.CustomerIdentifier);
            bool isCustomerFullNameModified = modificationInfo.IsFieldModified(BaseFinancialEntityImportAction.CustomerFullName);
            bool isCustomerOrganizationIdentifierModified = modificationInfo.IsFieldModified(BaseFinancialEntityImportAction.CustomerOrganizationIdentifier);
            bool isCustomerEmailModified = modificationInfo.IsFieldModified(BaseFinancialEntityImportAction.CustomerEmail);
            bool isCustomerPhoneModified = modificationInfo.IsFieldModified(BaseFinancialEntityImportAction.CustomerPhone);

            bool isCustomerActorDataUsed = isCustomerFullNameModified || isCustomerOrganizationIdentifierModified || isCustomerEmailModified || isCustomerPhoneModified || isCustomerModified;
            bool isCustomerActorDataChanged = isCustomerModified || isCustomerOrganizationIdentifierModified || isCustomerFullNameModified;
            Actor customer = !isCustomerActorDataUsed
                ? null
                : GetCustomer(source.CustomerIdentifier);
            if (isCustomerActorDataChanged && customer == null)
                modificationInfo.AddWarning(string.Format(Resource.WarnCannotFetchCustomer, source.CustomerIdentifier));

            // Organization identifier and full name take the source value when marked modified and
            // non-null, and otherwise take the customer's value. The name falls back first to
            // GetCustomerFullName and then to ActorText.
            SalesActorDescriptor customerData = !isCustomerActorDataChanged || customer == null
                ? null
                : new SalesActorDescriptor
                {
                    ActorId = customer.Id,
                    Identification = source.CustomerIdentifier,
                    OrganizationIdentifier = (isCustomerOrganizationIdentifierModified ? source.CustomerOrganizationIdentifier : null) ?? customer.OrganizationFieldset?.OrganizationalIdentifier,
                    FullName = (isCustomerFullNameModified ? source.CustomerFullName : null) ?? GetCustomerFullName(customer) ?? customer.ActorText
                };

            bool isAddressLine1Modified = modificationInfo.IsFieldModified(BaseFinancialEntityImportAction.AddressLine1);
            bool isAddressLine2Modified = modificationInfo.IsFieldModified(BaseFinancialEntityImportAction.AddressLine2);
            bool isPostalCodeModified = modificationInfo.IsFieldModified(BaseFinancialEntityImportAction.PostalCode);
            bool isPostalDistrictModified = modificationInfo.IsFieldModified(BaseFinancialEntityImportAction.PostalDistrict);
            bool isCountryModified = modificationInfo.IsFieldModified(BaseFinancialEntityImportAction.Country);
            bool isAddressModified = isAddressLine1Modified
                                     || isAddressLine2Modified
                                     || isPostalCodeModified
                                     || isPostalDistrictModified
                                     || isCountryModified;

            // The customer's first address is used only when the customer identifier itself
            // changed. A null source AddressLine1 takes all five fields from that address;
            // otherwise all five come from the source. So with an unchanged customer, a null
            // AddressLine1 and a modified PostalCode, customerAddress is null and every address
            // field is null.
            Core.Contract.Api.Addresses.Address customerAddress = !isCustomerModified || customer == null
                ? null
                : customer.Addresses?.FirstOrDefault();
            bool useCustomerAddress = source.AddressLine1 == null;
            AddressDescriptor addressData = !(isAddressModified || isCustomerModified)
                ? null
                : new AddressDescriptor
                {
                    AddressLine1 = useCustomerAddress ? customerAddress?.AddressLine1 : source.AddressLine1,
                    AddressLine2 = useCustomerAddress ? customerAddress?.AddressLine2 : source.AddressLine2,
                    PostalCode = useCustomerAddress ? customerAddress?.PostalCode : source.PostalCode,
                    PostalDistrict = useCustomerAddress ? customerAddress?.PostalDistrict : source.PostalDistrict,
                    Country = useCustomerAddress ? customerAddress?.Country : source.Country
                };

            // The update is built when any customer or address field is marked. Phone and Email
            // are sent only under their own flags, even when the customer lookup failed.
            SetSalesOrderCustomerDataModelUpdate customerDataModelUpdate = !(isCustomerActorDataUsed || isAddressModified)
                ? null
                : new SetSalesOrderCustomerDataModelUpdate
                {
                    Actor = customerData != null
                        ? Optional.New(customerData)
                        : null,
                    Phone = isCustomerPhoneModified
                        ? Optional.New(source.CustomerPhone)
                        : null,
                    Email = isCustomerEmailModified
                        ? Optional.New(source.CustomerEmail)
                        : null,
                    Address = addressData != null
                        ? Optional.New(addressData)
                        : null
                };
            if (customerDataModelUpdate != null)
                modelUpdates.Add(customerDataModelUpdate);

            #endregion

            #region Currency

            // Code and rate always travel together in one CurrencyInfo. A rate-only change sends
            // the source rate with CurrencyId null. An unknown code sends a null id together with
            // a warning.
            bool isCurrencyModified = modificationInfo.IsFieldModified(BaseFinancialEntityImportAction.CurrencyCode);
            bool isCurrencyRateModified = modificationInfo.IsFieldModified(BaseFinancialEntityImportAction.CurrencyRate);

            bool isCurrencyUsed = isCurrencyModified || isCurrencyRateModified;
            int? currencyId = !isCurrencyModified
                ? null
                : Currencies.ByCode(source.CurrencyCode)?.Id;
            if (isCurrencyModified && !currencyId.HasValue)
                modificationInfo.AddWarning(string.Format(Resource.WarnCurrencyCodeNotFound, source.CurrencyCode));

            CurrencyInfo currencyInfo = isCurrencyUsed
                ? new CurrencyInfo { Rate = source.CurrencyRate, CurrencyId = currencyId }
                : null;

            if (currencyInfo != null)
                modelUpdates.Add(new ChangeSalesOrderCurrencyModelUpdate
                {
                    Currency = currencyInfo
                });

            #endregion

            #region Product instance

            // The instance is matched by Identifier in ProductInstances. An empty source
            // identifier, or one not in that list, gives a warning and no update, so this path
            // only ever sets an instance.
            bool isProductInstanceModified = modificationInfo.IsFieldModified(BaseFinancialEntityImportAction.RelatedProductInstanceIdentifier);
            ProductInstance productInstance = isProductInstanceModified && !string.IsNullOrEmpty(source.RelatedProductInstanceIdentifier)
                ? ProductInstances.SingleOrDefault(pi => pi.Identifier == source.RelatedProductInstanceIdentifier)
                : null;

            if (isProductInstanceModified && productInstance == null)
                modificationInfo.AddWarning(string.Format(Resource.WarnCannotFetchRelatedProductInstances, source.RelatedProductInstanceIdentifier));

            // productInstance.Product is dereferenced here, so every cached instance that can
            // match needs its Product set.
            if (isProductInstanceModified && productInstance != null)
                modelUpdates.Add(new SetSalesOrderProductInstanceModelUpdate
                {
                    ProductInstance = new SalesProductInstanceReference
                    {
                        DisplayValue = productInstance.DisplayName,
                        ProductId = productInstance.Product.Id,
                        ProductInstanceId = productInstance.Id,
                    }
                });
            #endregion
        }

        /// <summary>
        /// Returns null for an empty identifier, a failed response, or any result code other than
        /// Success. Otherwise the first UnwrapValue yields the GetResult and the second yields the
        /// order.
        /// </summary>
        private SalesOrder GetSalesOrder(string identifier)
        {
            if (string.IsNullOrEmpty(identifier))
            {
                return null;
            }

            Response<GetResult<SalesOrder>> response = _salesOrderApiServiceClient.GetSalesOrderByIdentifier(
                new GetSalesOrderByIdentifierRequest
                {
                    SalesOrderIdentifier = identifier
                });

            if (response.IsFailed || response.UnwrapValue().ResultCode != GetResultCode.Success)
            {
                return null;
            }

            return response.UnwrapValue().UnwrapValue();
        }

        /// <summary>
        /// Applies the modified fields to an existing order unless the step settings ask to skip
        /// it. Because &amp;&amp; binds tighter than ||, TreatExistingSalesOrdersAsWarning alone
        /// skips every existing order. TreatCompletedSalesOrdersAsWarning skips only the orders
        /// that IsSupportedSalesOrderState rejects.
        /// </summary>
        protected override OperationResult PersistUpdated(BaseModificationInfo modificationModel, ExternalSalesOrder source, SalesOrder destination)
        {
            StepSettings settings = ModelController.GetSelectedStepSettings();

            string identifier = GetSourceIdentifier(source);

            OperationResult res = new OperationResult();

            if (settings.GetBooleanParameterValue(BaseFinancialEntityImportAction.TreatExistingSalesOrdersAsWarning) ||
                settings.GetBooleanParameterValue(BaseFinancialEntityImportAction.TreatCompletedSalesOrdersAsWarning) && !IsSupportedSalesOrderState(identifier, destination))
            {
                // A skipped order gets a warning rather than an error, and nothing is sent to the
                // service.
                res.Warnings.Add("Sales order " + identifier + " is in unsupported state " + destination.State);
                return res;
            }

            // The update is sent even when GetModelUpdates adds nothing, in which case
            // ModelUpdates is an empty list.
            List<IModelUpdateContract<SalesOrder>> modelUpdates = new List<IModelUpdateContract<SalesOrder>>();
            GetModelUpdates(source, modelUpdates, modificationModel);

            Response<UpdateSalesOrderResult> updateRes = _salesOrderApiServiceClient.UpdateSalesOrder(new UpdateSalesOrderCommand
            {
                EntityId = destination.Id,
                ModelUpdates = modelUpdates
            });
            // Only the service error goes into res; the warnings from GetModelUpdates stay in
            // modificationModel.
            if (updateRes.IsFailed)
            {
                res.Add(updateRes.Error);
            }

            return res;
        }
    }
}
