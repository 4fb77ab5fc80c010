/*
 * Imports product instances from a tabular source into the inventory services. For each source row
 * it finds the existing instance with the same identifier and then creates it, applies the fields
 * that differ, or books it into a stock draft. Init loads lookups that the later steps read: the
 * default product location, the configured instance template, the target stock draft and the
 * communication workflow types. GetSourceList reads rows and resolves customer actors in one
 * batch. GetDestinationList loads existing instances with their stock entry counts.
 * GetModificationInfo records per-field differences that PersistUpdated turns into model updates.
 * Product infos, products and the current stock appendix number are kept in fields across records.
 * Deletion is rejected.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Actions.ProductsImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using ExhaustiveMatching;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Qualara.SyncTool.Properties;
using static Qualara.Inventory.Web.ServiceClients.CreateProductInstanceCommand;

namespace Qualara.SyncTool.Actions.ProductInstancesImportAction
{
    /// <summary>
    /// The type arguments pair the external row, a destination wrapper that adds stock data to a
    /// loaded instance, the per-field modification model and the import options.
    /// </summary>
    public class ProductInstancesImport : BaseEntityImportV2<ExternalProductInstance, ExtendedProductInstance, ProductInstanceModifications, ProductInstanceImportOptions>
    {
        /// <summary>
        /// Upper bound of the serial-number retry loop in PersistNew. A clashing serial "A" is
        /// retried as "A_1" through "A_20", so each record makes at most 20 extra create calls.
        /// </summary>
        private const int MaxSerialNumberSuffix = 20;

        private readonly IActorApiServiceClient _actorApiServiceClient;
        private readonly CatalogHelper _catalogHelper;
        private readonly ICommunicationWorkflowTypeApiServiceClient _communicationWorkflowTypeApiServiceClient;
        private readonly IProductApiServiceClient _productApi;
        private readonly IProductInstanceApiServiceClient _productInstanceApi;
        private readonly IProductLocationApiServiceClient _productLocationApi;
        private readonly IStockDraftApiServiceClient _stockDraftApi;
        private readonly IStockDraftEntryApiServiceClient _stockDraftEntryApi;
        private readonly IStockProductInstanceDraftApiServiceClient _stockDraftInstanceEntryApi;
        private readonly IStockEntryApiServiceClient _stockEntryApi;
        private IStockAppendiciesApiServiceClient _appendixApi;
        /// <summary>
        /// Stock appendix number that AddInstanceToStock reuses. It is null until the first
        /// appendix is created and is then kept for later records. PersistUpdated replaces it with
        /// a fresh appendix each time it persists a StockCount difference.
        /// </summary>
        private int? _appendixNumber;
        /// <summary>
        /// All communication workflow types, loaded once in Init. Matched by id when reading a
        /// destination, and by system name when reading a source.
        /// </summary>
        private IList<CommunicationWorkflowType> _communicationWorkFlowTypes;
        /// <summary>
        /// Customer lookup results for the current source batch. GetSourceList replaces them only
        /// when the batch has owner or user identifiers; otherwise the results of the previous
        /// batch stay. Starts empty, so lookups before any fetch resolve nothing.
        /// </summary>
        private IList<KeyedResult<string, Actor>> _actorsByIdentifiers = new List<KeyedResult<string, Actor>>();
        /// <summary>
        /// Null when the InstanceTemplate option is empty or names no known template. PersistNew
        /// then leaves the product's template unset.
        /// </summary>
        private ProductTemplate? _instanceTemplate = null;
        private ProductLocation _productLocation;

        /// <summary>
        /// Products by id. Filled on the first GetProduct call for an id and kept for the rest of
        /// the import.
        /// </summary>
        private readonly Dictionary<int, Product> _products = new Dictionary<int, Product>();
        /// <summary>
        /// Product infos keyed by product identifier. A null value records a failed lookup, so that
        /// product is not queried again.
        /// </summary>
        private readonly Dictionary<string, ProductInfo?> _productInfos = new Dictionary<string, ProductInfo?>();
        /// <summary>
        /// Draft that receives new stock entries, chosen in Init. When no option names a draft and
        /// no settlement draft is visible, this is null, and any stock change then throws.
        /// </summary>
        private StockDraftInfo _settlementDraft;

        public ProductInstancesImport(ModelController modelController, ProductInstanceImportOptions importOptions)
            : base(modelController, importOptions)
        {
            // The helper is told whether missing catalog values may be created. Its compare-only
            // flag is set later in Init from the model.
            _catalogHelper = new CatalogHelper(AppContainer, _importOptions.AllowCreateCatalogValues);
            
            _productApi = AppContainer.Resolve<IProductApiServiceClient>();
            _productInstanceApi = AppContainer.Resolve<IProductInstanceApiServiceClient>();
            _stockEntryApi = AppContainer.Resolve<IStockEntryApiServiceClient>();
            _stockEntryApi = AppContainer.Resolve<IStockEntryApiServiceClient>();
            _productLocationApi = AppContainer.Resolve<IProductLocationApiServiceClient>();
            _stockDraftApi = AppContainer.Resolve<IStockDraftApiServiceClient>();
            _stockDraftEntryApi = AppContainer.Resolve<IStockDraftEntryApiServiceClient>();
            _stockDraftInstanceEntryApi = AppContainer.Resolve<IStockProductInstanceDraftApiServiceClient>();
            _communicationWorkflowTypeApiServiceClient = AppContainer.Resolve<ICommunicationWorkflowTypeApiServiceClient>();
            _actorApiServiceClient = AppContainer.Resolve<IActorApiServiceClient>();
        }

        /// <summary>
        /// Loads the lookups that every record shares, after base.Init has run. The default
        /// location of the organizational unit found here becomes the location of every stock draft
        /// entry created later.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            _catalogHelper.OnlyCompare = Model.OnlyCompare;
            var templateApi = AppContainer.Resolve<IProductTemplateApiServiceClient>();

            _productLocation = _productLocationApi.GetDefaultProductLocationOfOu(new GetDefaultProductLocationOfOuRequest() { OrganizationalUnitId = OrganizationalUnitId }).UnwrapGetResultValue();
            var productTemplates = templateApi.GetProductTemplates(new GetProductTemplatesRequest()).UnwrapValue();
            // SingleOrDefault gives null for an unknown template name, and throws if two templates
            // share the requested system name.
            _instanceTemplate = !string.IsNullOrEmpty(_importOptions.InstanceTemplate) ? productTemplates.SingleOrDefault(pt => pt.SystemName == _importOptions.InstanceTemplate) : null;

            // A draft qualifies when it has no organizational unit, or when it belongs to the
            // stock unit or to this unit.
            var orgUnits = new[] { StockOrganizationalUnitId, OrganizationalUnitId }.ToList();
            _appendixApi = AppContainer.Resolve<IStockAppendiciesApiServiceClient>();

            // Settlement, delivery and stock adjustment drafts are candidates. When the StockDraft
            // option is set, a draft with that display name is required and none throws. Drafts
            // bound to a unit sort before unbound ones, because OrderByDescending on a bool puts
            // true first, so a unit draft wins over a global draft of the same name. Without the
            // option, the first settlement draft is used, or null if there is none.
            _settlementDraft = _stockDraftApi.GetAllStockDraftsInfo(new GetAllStockDraftsInfoRequest
            {
                DraftKindFilter = Optional.New<IReadOnlyList<StockDraftKind>>(new[]
                {
                    StockDraftKind.Settlement, StockDraftKind.Delivery, StockDraftKind.StockAdjustment
                })
            })
                .UnwrapValue()
                .Where(sd => !sd.StockDraft.OrganizationalUnitId.HasValue || orgUnits.Contains(sd.StockDraft.OrganizationalUnitId!.Value))
                .ToList()
                is var stockDrafts && !string.IsNullOrWhiteSpace(_importOptions.StockDraft)
                    ? stockDrafts.Where(sd => sd.StockDraft.DisplayName == _importOptions.StockDraft)
                                 .OrderByDescending(sd => sd.StockDraft.OrganizationalUnitId.HasValue)
                                 .FirstOrDefault()
                           ?? throw new Exception($"Stock draft '{_importOptions.StockDraft}' is not a count, manual or regulation stock draft of this organizational unit.")
                    : stockDrafts.FirstOrDefault(sd => sd.StockDraft.Kind == StockDraftKind.Settlement);

            // All workflow types are fetched with no filter, so later lookups by id or system name
            // see every type.
            _communicationWorkFlowTypes = _communicationWorkflowTypeApiServiceClient.GetCommunicationWorkflowTypes(
                    new GetCommunicationWorkflowTypesRequest
                    {
                        EnabledOptions = null,
                        Ids = null,
                        IdsToExclude = null
                    })
                        .UnwrapValue();
        }

        /// <summary>
        /// Reads one batch of rows through the OLE DB retriever and passes moreRows through. The
        /// product attribute list is fetched on each call. Each attribute is read from a column
        /// named "Attribute" plus its system name. Empty values are not stored, so an attribute
        /// with no value in the row has no entry in AttributeValues.
        /// </summary>
        protected override Dictionary<string, ExternalProductInstance> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource)
        {
            var productAttributes = AppContainer.Resolve<IProductAttributeApiServiceClient>();
            var possibleAttributes = productAttributes.GetProductAttributes(new GetProductAttributesRequest()).UnwrapValue();

            var list = _oleDbDataRetriever.Process((IDataRecord reader, ExternalProductInstance externalProductInstance) =>
            {
                externalProductInstance.Identifier = reader.GetStringOrNull("Identifier");
                // ProductIdentifier is read with invalid characters fixed, also where it is
                // assigned again further down.
                externalProductInstance.ProductIdentifier = reader.GetStringOrNull("ProductIdentifier").FixNotValidIdentifierChars();
                externalProductInstance.DisplayName = reader.GetStringOrNull("DisplayName");
                externalProductInstance.SerialNumber = reader.GetStringOrNull("SerialNumber");               
                externalProductInstance.RegistrationNo = reader.GetStringOrNull("RegistrationNo");
                externalProductInstance.PurchasePrice = reader.GetDecimalOrNull("PurchasePrice");
                externalProductInstance.SalesPrice = reader.GetDecimalOrNull("SalesPrice");
                externalProductInstance.DiscountPrice = reader.GetDecimalOrNull("DiscountPrice");
                externalProductInstance.State = reader.GetStringOrNull("State");
                externalProductInstance.SoldAt = reader.GetDateTimeOrNull("SoldAt");
                externalProductInstance.IsUsed = reader.GetBooleanOrNull("IsUsed");
                externalProductInstance.IsSecondHand = reader.GetBooleanOrNull("IsSecondHand");
                externalProductInstance.CurrentOwnerIdentifier = reader.GetStringOrNull("CurrentOwnerIdentifier");
                externalProductInstance.ProductIdentifier = reader.GetStringOrNull("ProductIdentifier").FixNotValidIdentifierChars();
                externalProductInstance.BarCode = reader.GetStringOrNull("BarCode");

                var addressLine1 = reader.GetStringOrNull("AddressLine1");
                var addressLine2 = reader.GetStringOrNull("AddressLine2");
                var postalCode = reader.GetStringOrNull("PostalCode");
                var postalDistrict = reader.GetStringOrNull("PostalDistrict");
                var country = reader.GetStringOrNull("Country");

                // When only the second address line is filled, it moves into the first line. The
                // comparison and AddAddressModelUpdate both key on AddressLine1, so the address is
                // still seen. Example: (null, "Main St 1") becomes ("Main St 1", ""), with the
                // second line left as an empty string rather than null.
                if (string.IsNullOrEmpty(addressLine1) && !string.IsNullOrEmpty(addressLine2))
                {
                    addressLine1 = addressLine2;
                    addressLine2 = "";
                }

                externalProductInstance.AddressLine1 = addressLine1;
                externalProductInstance.AddressLine2 = addressLine2;
                externalProductInstance.PostalCode = postalCode;
                externalProductInstance.PostalDistrict = postalDistrict;
                externalProductInstance.Country = country;

                externalProductInstance.WorkflowCommunicationType = reader.GetStringOrNull("WorkflowCommunicationType");
                // PersistNew compares this value against default(DateTimeOffset), so a default
                // value there means the record has no initiation date.
                externalProductInstance.WorkflowCommunicationInitiationDate = reader.GetDateTimeOffsetOrDefault("WorkflowCommunicationInitiationDate");
                externalProductInstance.LastServicedAt = reader.GetDateTimeOrNull("LastServicedAt");
                externalProductInstance.StockDate = reader.GetDateTimeOrNull("StockDate");
                externalProductInstance.ExternalNumber = reader.GetStringOrNull("ExternalNumber");
                externalProductInstance.ConstructionDate = reader.GetDateTimeOrNull("ConstructionDate");
                externalProductInstance.ServiceOrganizationalUnit = reader.GetStringOrNull("ServiceOrganizationalUnit");
                externalProductInstance.UsedByIdentifier = reader.GetStringOrNull("UsedByIdentifier");


                // Every known attribute is probed for each row. A reader that lacks the column is
                // handled inside GetStringOrNull, not here.
                foreach (var attribute in possibleAttributes)
                {
                    var attributeValue = reader.GetStringOrNull("Attribute" + attribute.SystemName);
                    if (!string.IsNullOrEmpty(attributeValue))
                    {
                        externalProductInstance.AttributeValues.Add(attribute, attributeValue);
                    }
                }

                return externalProductInstance.Identifier != null;
            }, out moreRows);

            // Owner and user identifiers of the whole batch are collected, with empties dropped
            // and duplicates removed. They are looked up in one request limited to the Customer
            // role. CustomerActorId and GetSetCurrentOwnerModelUpdateIfNeeded later search this
            // list instead of calling the service for each record.
            var customerIdentifiers = list.SelectMany(src => new[] { src.CurrentOwnerIdentifier, src.UsedByIdentifier }).Where(it => !string.IsNullOrEmpty(it)).Distinct().ToList();
            if (customerIdentifiers.Any())
            {
                _actorsByIdentifiers = ActorIdentifiers.GetActorsByIdentifiersCompat(_actorApiServiceClient, new GetActorsByIdentifiersRequest()
                    {
                        Identifiers = customerIdentifiers,
                        RoleSystemName = "Customer"
                    })
                    .UnwrapValue();
            }

            // ToDictionary throws on a repeated identifier, so the list must hold each identifier
            // only once at this point.
            list = RemoveDuplicates(list, allIdentifiersInSource);
            return list.ToDictionary(sl => sl.Identifier, sl => sl); // identifier is checked not to be null in validation above, otherwise we'd need an additional filter
        }

        /// <summary>
        /// Loads existing instances, with their attribute values, in one request by identifier. It
        /// then asks the stock entry service, once per instance, for a one-entry page with the
        /// overall count. Instances whose lookup result is not Success are left out of the returned
        /// list.
        /// </summary>
        protected override IList<ExtendedProductInstance> GetDestinationList(HashSet<string> identifiersToFetch)
        {
            var destinationList = new List<ExtendedProductInstance>();

            var productInstances = AppContainer.Resolve<IProductInstanceApiServiceClient>().GetProductInstancesByIdentifiers(
                new GetProductInstancesByIdentifiersRequest
                    {
                        Identifiers = identifiersToFetch.ToList(),
                        PropertiesToLoad = Optional.New(ProductInstanceProperties.AttributeValues)
                    });

            // A failed batch lookup is logged and then ends the import with an exception.
            if (productInstances.IsFailed)
            {
                Logger.Error(productInstances.ErrorOrValue.Error?.Message);
                throw new Exception("Cannot proceed. GetProductInstances failed");
            }

            foreach (var productInstanceResult in productInstances.UnwrapValue())
            {
                if (productInstanceResult.ResultCode == GetResultCode.Success)
                {
                    var productInstance = productInstanceResult.UnwrapValue();
                    var extendedProductInstance = new ExtendedProductInstance() { ProductInstance = productInstance };

                    // Count 1 keeps the page small. Only the overall count and whether any entry
                    // came back are used, and a missing overall count is read as 0.
                    var stockEntryResult = _stockEntryApi.GetStockEntryPage(new GetStockEntryPageRequest()
                        {
                            InstanceId = Optional.New(productInstance.Id),
                            Count = 1,
                            Offset = 0,
                            IncludeOverallEntryCount = true
                        })
                        .UnwrapValue();

                    extendedProductInstance.StockCount = stockEntryResult.OverallEntryCount ?? 0;
                    extendedProductInstance.HasStockEntries = stockEntryResult.Entries.Any();

                    destinationList.Add(extendedProductInstance);
                }
            }

            return destinationList;
        }

        protected override string? GetDestinationIdentifier(ExtendedProductInstance dest)
        {
            return dest.ProductInstance?.Identifier ?? dest.Source?.Identifier; // try with actual product instance. if there is not product instance we have been in the CreateProductInstance case
        }

        protected override string GetSourceIdentifier(ExternalProductInstance src)
        {
            return src.Identifier!;
        }

        /// <summary>
        /// Compares each mapped field of the source with the existing instance and records it in
        /// the modification model. PersistUpdated and AddAddressModelUpdate later ask the model
        /// through IsFieldModified which fields to send. Values are normalised before comparing:
        /// null strings become "", dates drop their time, and prices and ids pass a
        /// maximumDifference of 0.1.
        /// </summary>
        protected override void GetModificationInfo(ExternalProductInstance source, ExtendedProductInstance destination, ProductInstanceModifications productInstanceModificationModel)
        {
            productInstanceModificationModel.AddModificationInfo(nameof(ExternalProductInstance.ProductIdentifier),
                source.ProductIdentifier,
                destination.ProductInstance?.Product?.Identifier);
            productInstanceModificationModel.AddModificationInfo(nameof(ExternalProductInstance.DisplayName),
                source.DisplayName,
                destination.ProductInstance?.DisplayName);
            productInstanceModificationModel.AddModificationInfo(nameof(ExternalProductInstance.IsUsed),
                source.IsUsed.GetValueOrDefault(),
                destination.ProductInstance?.IsUsed);
            productInstanceModificationModel.AddModificationInfo(nameof(ExternalProductInstance.RegistrationNo),
                source.RegistrationNo ?? "",
                destination.ProductInstance?.RegistrationNumber ?? "");

            // Only the date part is compared. A missing SoldAt on either side becomes the default
            // date, so two missing values compare equal.
            var soldAt = source.SoldAt.GetValueOrDefault().Date;
            var destinationSoldAt = destination.ProductInstance?.SoldAt.GetValueOrDefault().Date;
            productInstanceModificationModel.AddModificationInfo(nameof(ExternalProductInstance.SoldAt), soldAt, destinationSoldAt);

            productInstanceModificationModel.AddModificationInfo(nameof(ExternalProductInstance.BarCode), source.BarCode, destination.ProductInstance?.BarCode?.Code);

            // Compares the configured template id with the product's current instance template id.
            // The extra arguments pass whether a template is configured at all.
            productInstanceModificationModel.AddModificationInfo(ProductInstancesImportAction.InstanceTemplate,
                _instanceTemplate?.Id,
                destination.ProductInstance?.Product?.ActualInstanceTemplateId,
                _instanceTemplate != null,
                null,
                true);

            // PurchasePrice is compared only when the source has a value, so a source without a
            // price adds no PurchasePrice entry. Sales and discount prices are compared even when
            // empty.
            if (source.PurchasePrice.HasValue)
            {
                productInstanceModificationModel.AddModificationInfo(nameof(ExternalProductInstance.PurchasePrice),
                    source.PurchasePrice,
                    destination.ProductInstance?.PurchasePrice,
                    maximumDifference: 0.1m);
            }

            productInstanceModificationModel.AddModificationInfo(nameof(ExternalProductInstance.SalesPrice),
                source.SalesPrice,
                destination.ProductInstance?.SalesPrice,
                maximumDifference: 0.1m);
            productInstanceModificationModel.AddModificationInfo(nameof(ExternalProductInstance.DiscountPrice),
                source.DiscountPrice,
                destination.ProductInstance?.DiscountSalesPrice,
                maximumDifference: 0.1m);
            productInstanceModificationModel.AddModificationInfo(nameof(ExternalProductInstance.AddressLine1),
                source.AddressLine1,
                destination.ProductInstance?.Address?.AddressLine1);
            productInstanceModificationModel.AddModificationInfo(nameof(ExternalProductInstance.AddressLine2),
                source.AddressLine2,
                destination.ProductInstance?.Address?.AddressLine2);
            
            // Stock state is compared only when State is mapped to a source column. State and
            // stock count agree when State is "S" or "X" with a count of 0, or "O" with a count of
            // 1. The negation of that agreement is passed as an argument. Example: State "O" with
            // StockCount 0 matches neither clause, so true is passed, and PersistUpdated later
            // handles StockCount as modified.
            if (productInstanceModificationModel.GetSupportedDataSourceMapping(nameof(ExternalProductInstance.State)) is { } stateMapping && stateMapping.IsMappedToSource())
            {
                productInstanceModificationModel.AddModificationInfo(nameof(ExtendedProductInstance.StockCount),
                    source.State,
                    destination.StockCount,
                    true,
                    !((source.State is "S" or "X" && destination.StockCount == 0) ||
                      (source.State == "O" && destination.StockCount == 1)),
                    true);
            }

            var destinationWorkflowTypeId = destination.ProductInstance?.CommunicationWorkflowTypeId;
            var destinationWorkflowType =
                _communicationWorkFlowTypes.SingleOrDefault(cwf => cwf.Id == destinationWorkflowTypeId);
            // An unknown source system name gives a null id. SingleOrDefault throws if two
            // workflow types share a system name.
            var workflowTypeId = _communicationWorkFlowTypes.SingleOrDefault(cwf => cwf.SystemName == source.WorkflowCommunicationType)?.Id;

            // Only when this call returns true is the source's workflow type id stored for
            // PersistUpdated's SetCommunicationWorkflowUpdate. That id is null when the source
            // name matches no type.
            if (productInstanceModificationModel.AddModificationInfo(nameof(ExternalProductInstance.WorkflowCommunicationType),
                    source.WorkflowCommunicationType,
                    destinationWorkflowType?.SystemName))
            {
                productInstanceModificationModel.NewCommunicationWorkFlowTypeId = workflowTypeId;
            }

            productInstanceModificationModel.AddModificationInfo(nameof(ExternalProductInstance.WorkflowCommunicationInitiationDate),
                source.WorkflowCommunicationInitiationDate,
                destination.ProductInstance?.ServiceInitiationDate, true);
            productInstanceModificationModel.AddModificationInfo(nameof(ExternalProductInstance.LastServicedAt),
                source.LastServicedAt?.Date,
                destination.ProductInstance?.LastServicedAt?.Date);
            productInstanceModificationModel.AddModificationInfo(nameof(ExternalProductInstance.ExternalNumber),
                source.ExternalNumber ?? "",
                destination.ProductInstance?.ExternalNumber ?? "");
            // The date-only comparison means a change of time of day alone is not recorded as a
            // difference.
            productInstanceModificationModel.AddModificationInfo(nameof(ExternalProductInstance.ConstructionDate),
                source.ConstructionDate?.Date,
                destination.ProductInstance?.ConstructionDate?.Date, true);

            // Service unit, user and owner are compared as resolved ids, and only when the source
            // name or identifier resolves. An unresolved reference adds no entry for that field.
            // WarnUnknownReferences reports unresolved service units and users separately.
            var serviceOrganizationalUnitId = ServiceOrganizationalUnitId(source);
            if (serviceOrganizationalUnitId != null)
            {
                productInstanceModificationModel.AddModificationInfo(nameof(ExternalProductInstance.ServiceOrganizationalUnit),
                    serviceOrganizationalUnitId,
                    destination.ProductInstance?.ServiceOrganizationUnitId,
                    maximumDifference: 0.1m);
            }

            var customerActorId = CustomerActorId(source.UsedByIdentifier);
            if (customerActorId != null)
            {
                productInstanceModificationModel.AddModificationInfo(nameof(ExternalProductInstance.UsedByIdentifier),
                    customerActorId,
                    destination.ProductInstance?.UsedByActorId,
                    maximumDifference: 0.1m);
            }

            var ownerActorId = OwnerActorId(source);
            if (ownerActorId != null)
            {
                productInstanceModificationModel.AddModificationInfo(nameof(ExternalProductInstance.CurrentOwnerIdentifier),
                    ownerActorId,
                    destination.ProductInstance?.CurrentOwner?.OwnerActorId,
                    maximumDifference: 0.1m);
            }

            // Only attributes whose allow-update flag in the options is true are compared. The
            // stored value, or an empty value object when the instance has none, is checked by
            // kind. A difference adds a new value object to ModifiedAttributes that carries only
            // the field for that kind.
            foreach (var productAttribute in _importOptions.ProductAttributeAllowUpdate.Where(pa => pa.Value))
            {
                var existingProductAttributeValue = GetAttributeValue(destination, productAttribute.Key.SystemName) ?? new ProductInstanceAttributeValue();
                var valueInsource = source.AttributeValues.SingleOrDefault(av => av.Key.SystemName == productAttribute.Key.SystemName).Value;

                var modifiedAttributeValue = new ProductInstanceAttributeValue
                {
                    ProductAttribute = productAttribute.Key
                };

                var valueHasChanged = false;

                switch (productAttribute.Key.Kind)
                {
                    case ProductAttributeKind.String:
                    case ProductAttributeKind.StringOptions:
                        // Text kinds treat null and "" as equal, so an empty source against an
                        // empty stored value is not a change. A changed value can be null, and
                        // UpdateAttribute then sends no string value.
                        valueHasChanged = (valueInsource ?? "") != (existingProductAttributeValue.StringValue ?? "");
                        if (valueHasChanged)
                        {
                            modifiedAttributeValue.StringValue = valueInsource;
                        }
                        break;
                    case ProductAttributeKind.Url:
                        valueHasChanged = (valueInsource ?? "") != (existingProductAttributeValue.UrlValue ?? "");
                        if (valueHasChanged)
                        {
                            modifiedAttributeValue.UrlValue = valueInsource;
                        }
                        break;
                    case ProductAttributeKind.Memo:
                        valueHasChanged = (valueInsource ?? "") != (existingProductAttributeValue.MemoValue ?? "");
                        if (valueHasChanged)
                        {
                            modifiedAttributeValue.MemoValue = valueInsource;
                        }
                        break;
                    case ProductAttributeKind.Decimal:
                        // For decimal, int, date and actor kinds, a missing or unparsable source
                        // value leaves valueHasChanged false, so the stored value is kept.
                        // TryParse without a culture argument uses the current culture. For
                        // example, "1,5" parses differently depending on machine settings.
                        if (decimal.TryParse(valueInsource, out var valueInSourceDecimal))
                        {
                            valueHasChanged = valueInSourceDecimal != existingProductAttributeValue.DecimalValue;
                        }

                        // just copy over value. if both are null or not parsable no change.
                        if (valueHasChanged)
                        {
                            modifiedAttributeValue.DecimalValue = valueInSourceDecimal;
                        }
                        break;
                    case ProductAttributeKind.Int:
                        if (int.TryParse(valueInsource, out var valueInSourceInt))
                        {
                            valueHasChanged = valueInSourceInt != existingProductAttributeValue.IntValue;
                        }

                        if (valueHasChanged)
                        {
                            modifiedAttributeValue.IntValue = valueInSourceInt;
                        }
                        break;
                    case ProductAttributeKind.Date:
                        if (DateTimeOffset.TryParse(valueInsource, out var valueInSourceDate))
                        {
                            valueHasChanged = valueInSourceDate != existingProductAttributeValue.DateValue;
                        }

                        if (valueHasChanged)
                        {
                            modifiedAttributeValue.DateValue = valueInSourceDate;
                        }
                        break;
                    case ProductAttributeKind.Catalog:
                        // Catalog values are resolved through CatalogHelper and compared even when
                        // the result is null. An empty or unknown source value therefore counts as
                        // a change against a stored id, and the null is set on the modified value.
                        var catalogValueId = _catalogHelper.GetCatalogValue(productAttribute.Key.CatalogPreferences!.CatalogSystemName, valueInsource)?.Value;

                        valueHasChanged = existingProductAttributeValue.EntityIdValue != catalogValueId; // nulls, check desired
                        modifiedAttributeValue.EntityIdValue = catalogValueId;
                        break;
                    case ProductAttributeKind.Actor:
                        if (int.TryParse(valueInsource, out var valueInSourceActorId))
                        {
                            valueHasChanged = valueInSourceActorId != existingProductAttributeValue.EntityIdValue;
                        }

                        if (valueHasChanged)
                        {
                            modifiedAttributeValue.EntityIdValue = valueInSourceActorId;
                        }
                        break;
                    // Unknown and the option kinds throw NotSupportedException, Boolean throws a
                    // plain exception, and an undefined enum value reaches ExhaustiveMatch.Failed.
                    // Each of these propagates out of GetModificationInfo.
                    case ProductAttributeKind.Unknown:
                    case ProductAttributeKind.IntOptions:
                    case ProductAttributeKind.DecimalOptions:
                        throw new NotSupportedException("Options are currently not supported for import");
                    case ProductAttributeKind.Boolean:
                        throw new Exception("Unexpected value for switch statement");
                    default:
                        throw ExhaustiveMatch.Failed(productAttribute.Key.Kind);
                }

                if (valueHasChanged)
                {
                    productInstanceModificationModel.ModifiedAttributes.Add(modifiedAttributeValue);
                }
            }
        }

        /// <summary>
        /// Finds the stored value of one attribute by system name. The instance must be loaded, and
        /// SingleOrDefault throws if it holds two values for the same attribute.
        /// </summary>
        private ProductInstanceAttributeValue? GetAttributeValue(ExtendedProductInstance productInstance, string attributeSystemName)
        {
            return productInstance.ProductInstance
                !.AttributeValues.SingleOrDefault(av => av.ProductAttribute.SystemName == attributeSystemName);
        }

        /// <summary>
        /// Creates each new source instance and returns one OperationResult per identifier. The
        /// result is added before any step runs, so errors, warnings and skips are reported under
        /// that record. For each record: resolve the product, enable instance support on it if
        /// needed, build the model updates, create the instance, then set the sales price and
        /// either notify the sale or add the instance to stock.
        /// </summary>
        protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalProductInstance> sourceList)
        {
            var result = new Dictionary<string, OperationResult>();

            foreach (var source in sourceList)
            {
                var identifier = source.Identifier!;
                // The base class's modification info for this record is read by identifier. It
                // decides below whether an address update is sent.
                var modificationInfo = _currentModificationInfos[identifier];

                var operationResult = new OperationResult();
                result.Add(identifier, operationResult);

                if (!GetProductInfo(source, operationResult, out var productInfo))
                {
                    continue;
                }

                var product = GetProduct(productInfo.Id);

                // A product that does not support instances is switched to support them before the
                // create. The configured template is set on it in the same update when there is
                // one.
                if (!product.IsProductInstancesSupported)
                {
                    var updateProductCommand = new UpdateProductCommand()
                    {
                        EntityId = productInfo.Id,
                        ModelUpdates = new List<IModelUpdateContract<ProductUpdateModel>>()
                        {
                            new ChangeProductModelUpdate
                            {
                                InstanceTemplateId = _instanceTemplate == null ? null : new Optional<int?>()
                                {
                                    Value = _instanceTemplate.Id
                                },
                                OverrideSupportProductInstancesMode = new Optional<OverrideMode>()
                                {
                                    Value = OverrideMode.Yes
                                }
                            }
                        }
                    };
                    _productApi.UpdateProduct(updateProductCommand).EnsureSuccess();
                }

                // On create, every attribute found in the source is sent, whatever the
                // ProductAttributeAllowUpdate flags say. Those flags only limit comparisons for
                // existing instances.
                var instanceAttributeUpdates = new List<SetProductInstanceAttributeValueModelUpdate>();
                foreach (var attributeValue in source.AttributeValues)
                {
                    UpdateAttribute(instanceAttributeUpdates, CreateProductInstanceAttributeValue(attributeValue));
                }

                var productInstanceModelUpdates = new List<IModelUpdateContract<ProductInstanceModel>>();
                AddCommunicationWorkflowTypeToInstanceModelUpdate(source, operationResult, productInstanceModelUpdates);
                // The address is added only when this record's modification info marks
                // AddressLine1 as modified.
                AddAddressModelUpdate(modificationInfo, source, productInstanceModelUpdates);
                AddPurchasePriceModelUpdate(source, productInstanceModelUpdates);
                productInstanceModelUpdates.AddRange(instanceAttributeUpdates);

                // An unknown service unit or user only produces a warning. The create still runs,
                // with those fields left unset.
                WarnUnknownReferences(source, operationResult);
                // Optional fields stay null when the source has no value, so they are left unset
                // at creation. new DateTimeOffset(DateTime) takes its offset from the DateTime's
                // Kind: zero for Utc, and the local offset for Local or Unspecified.
                var changeProductInstanceModel = new ChangeProductInstanceModelUpdate
                {
                    DisplayName = Optional.New(source.DisplayName),
                    RegistrationNumber = source.RegistrationNo != null ? Optional.New(source.RegistrationNo) : null,
                    LastServicedAt = source.LastServicedAt != null ? Optional.New<DateTimeOffset?>(new DateTimeOffset(source.LastServicedAt.Value)) : null,
                    ExternalNumber = !string.IsNullOrEmpty(source.ExternalNumber) ? Optional.New(source.ExternalNumber) : null,
                    ConstructionDate = source.ConstructionDate != null ? Optional.New<DateTimeOffset?>(new DateTimeOffset(source.ConstructionDate.Value)) : null,
                    ServiceInitiationDate = source.WorkflowCommunicationInitiationDate != default ? Optional.ToOptionalNullable(source.WorkflowCommunicationInitiationDate) : null,
                    DiscountSalesPrice = source.DiscountPrice.HasValue ? Optional.New<decimal?>(source.DiscountPrice) : null
                };

                var serviceOrganizationalUnitId = ServiceOrganizationalUnitId(source);
                changeProductInstanceModel.ServiceOrganizationUnitId = serviceOrganizationalUnitId != null ? Optional.New<int?>(serviceOrganizationalUnitId.Value) : null;
            
                var usedByActorId = CustomerActorId(source.UsedByIdentifier);
                changeProductInstanceModel.UsedByActorId = usedByActorId != null ? Optional.New<int?>(usedByActorId.Value) : null;
                
                productInstanceModelUpdates.Add(changeProductInstanceModel);
                // The current owner is set through its own model update, added after the change
                // model, and only when the owner resolved in the batch lookup.
                GetSetCurrentOwnerModelUpdateIfNeeded(source, productInstanceModelUpdates);

                // The barcode falls back to the identifier when the source has none.
                // AddInstanceToStock uses the same fallback for the stock draft instance.
                var createProductInstanceCommand = new CreateProductInstanceCommand
                {
                    Product = new ProductReference { Id = productInfo.Id },
                    SerialNumber = source.SerialNumber,
                    ModelUpdates = productInstanceModelUpdates,
                    Identifier = Optional.New(identifier),
                    BarCode = Optional.New(source.BarCode ?? identifier)
                };

                var productInstanceResult = _productInstanceApi.CreateProductInstance(createProductInstanceCommand);

                var persistedSerialNumber = source.SerialNumber;
                if (productInstanceResult.IsFailed)
                {
                    var errorData = productInstanceResult.ErrorOrValue.Error?.Data ?? "";

                    // Failures are recognised by the index name in the error data. After a serial
                    // number clash, the suffixed serial is written into the change model, which is
                    // already part of the command's model updates. The loop stops at the first
                    // attempt that succeeds or fails for another reason. Example: serial "X9"
                    // clashing with "X9" and "X9_1" is created as "X9_2", and
                    // persistedSerialNumber becomes "X9_2" for the stock draft. A null serial
                    // yields "_1", "_2" and so on.
                    if (errorData.Contains("IX_ProductId_SerialNumber"))
                    {
                        var originalSerialNumber = source.SerialNumber;
                        string? wonSerialNumber = null;
                        for (var suffix = 1; suffix <= MaxSerialNumberSuffix; suffix++)
                        {
                            wonSerialNumber = $"{originalSerialNumber}_{suffix}";
                            changeProductInstanceModel.SerialNumber = Optional.New(wonSerialNumber);
                            productInstanceResult = _productInstanceApi.CreateProductInstance(createProductInstanceCommand);                            
                            if (!productInstanceResult.IsFailed || !(productInstanceResult.ErrorOrValue.Error?.Data ?? "").Contains("IX_ProductId_SerialNumber"))
                            {
                                break;
                            }
                        }

                        if (!productInstanceResult.IsFailed)
                        {
                            persistedSerialNumber = wonSerialNumber;
                        }

                        // A warning is added whenever a serial clash occurred, whether or not a
                        // suffix was accepted. After 20 clashing suffixes, the record is also
                        // marked skipped.
                        operationResult.Warnings.Add(productInstanceResult.IsFailed
                            ? $"Product instance has serial number {originalSerialNumber}, which other machines of the product have, also with _1 to _{MaxSerialNumberSuffix}."
                            : $"Product instance has serial number {originalSerialNumber}, which another machine of the product has: created as {wonSerialNumber}.");
                        if (productInstanceResult.IsFailed)
                        {
                            operationResult.Skipped = true;
                        }
                    }

                    // This checks the first error's data. On a duplicate registration number the
                    // create is retried once with an empty registration number. The retry sends
                    // the same model updates, with the registration number emptied.
                    if (errorData.Contains("IX_ProductId_RegistrationNumber"))
                    {
                        changeProductInstanceModel.RegistrationNumber = Optional.New("");
                        createProductInstanceCommand.ModelUpdates = productInstanceModelUpdates;
                        productInstanceResult = _productInstanceApi.CreateProductInstance(createProductInstanceCommand);
                    }

                    // A remaining failure stores the error, when one is given, and moves to the
                    // next record. That record gets no sales price and no stock step, but its
                    // OperationResult stays in the returned dictionary.
                    if (productInstanceResult.IsFailed)
                    {
                        if (productInstanceResult.ErrorOrValue.Error is { } error)
                        {
                            operationResult.Add(error);
                        }

                        continue;
                    }
                }

                // Only a successful create reaches this point. The sales price is set, or cleared
                // when the source has none. An instance handled as sold gets no stock entry.
                // Otherwise AddInstanceToStock decides by State, and is passed no destination, so
                // its unbooked-line check is skipped.
                var productInstanceId = productInstanceResult.UnwrapValue().ProductInstanceId;
                AddSalesPriceToInstance(productInstanceId, source.SalesPrice, operationResult);

                if (!HandleIsSoldIfNeeded(source, productInstanceId, false))
                {
                    AddInstanceToStock(product.Id, source, null, operationResult, persistedSerialNumber);
                }
            }

            return result;
        }

        /// <summary>
        /// Sends a sold notification for one instance when the source has a SoldAt date and the
        /// destination is not sold yet. The State check only shortcuts: a SoldAt value is required
        /// in every case, so State "S" without a date returns false. Once the notification is sent
        /// the result is true, and a failed notification is only logged, not added to any
        /// OperationResult. Example: new instance, State "O", SoldAt set → notified, true, and no
        /// stock entry.
        /// </summary>
        private bool HandleIsSoldIfNeeded(ExternalProductInstance source, int productInstanceId, bool destinationIsSold)
        {
            if (source.State != "S" && !source.SoldAt.HasValue)
            {
                return false;
            }

            if (destinationIsSold)
            {
                return false;
            }

            if (!source.SoldAt.HasValue)
            {
                return false;
            }

            var productInstanceSoldNotification = new List<ProductInstanceSoldNotification>
            {
                new ProductInstanceSoldNotification()
                {
                    ProductInstanceId = productInstanceId,
                    SoldAt = source.SoldAt!.Value,
                    OrganizationalUnitId = OrganizationalUnitId
                }
            };

            var notifyProductInstanceSoldResult = _productInstanceApi.NotifyProductInstancesSold(new NotifyProductInstancesSoldCommand
            {
                Notifications = new Optional<IList<ProductInstanceSoldNotification>>()
                {
                    Value = productInstanceSoldNotification
                }
            });

            if (notifyProductInstanceSoldResult.IsFailed)
            {
                Logger.Error("Product instance cannot be marked as sold" + notifyProductInstanceSoldResult.ErrorOrValue.Error?.Message);
            }
         
            return true;
        }

        /// <summary>
        /// Returns the cached product or fetches and caches it, so each product id is requested at
        /// most once per import. The cached copy is not refreshed after PersistNew updates that
        /// product.
        /// </summary>
        private Product GetProduct(int productId)
        {
            if (_products.TryGetValue(productId, out var product))
            {
                return product;
            }

            product = _productApi.GetProduct(new GetProductRequest()
            {
                Id = productId
            }).UnwrapGetResultValue();

            _products.Add(productId, product);

            return product;
        }

        /// <summary>
        /// Product lookups are cached per product identifier, including misses as null, so a
        /// missing product is reported once per record but queried only once. A null or empty
        /// identifier is never queried and counts as not found. A null ProductIdentifier is
        /// cached under an empty key.
        /// </summary>
        private bool GetProductInfo(ExternalProductInstance source, OperationResult operationResult, [NotNullWhen(true)] out ProductInfo? productInfo)
        {
            if (_productInfos.TryGetValue(source.ProductIdentifier ?? "", out productInfo))
            {
                return productInfo != null;
            }

            var productFound = !string.IsNullOrEmpty(source.ProductIdentifier)
                ? _productApi.GetProductInfoByIdentifier(new GetProductInfoByIdentifierRequest() { Identifier = source.ProductIdentifier }).UnwrapValue()
                : null;

            if (productFound == null || productFound.ResultCode == GetResultCode.NotExists)
            {
                operationResult.Errors.Add(new Error(ErrorCode.InternalError, $"Product {source.ProductIdentifier} could not be found", ""));

                _productInfos.Add(source.ProductIdentifier ?? "", null);
                return false;
            }

            productInfo = productFound.UnwrapValue();
            _productInfos.Add(source.ProductIdentifier ?? "", productInfo);

            return true;
        }

        /// <summary>
        /// Owner ids resolve through the same customer lookup as users.
        /// </summary>
        private int? OwnerActorId(ExternalProductInstance source)
        {
            return CustomerActorId(source.CurrentOwnerIdentifier);
        }

        /// <summary>
        /// Resolves an identifier against the batch customer lookup. Returns null for an empty
        /// identifier, an identifier not in the lookup, or a lookup entry that did not succeed.
        /// SingleOrDefault throws if the lookup holds the same key twice.
        /// </summary>
        private int? CustomerActorId(string? identifier)
        {
            if (string.IsNullOrEmpty(identifier))
            {
                return null;
            }

            var actor = _actorsByIdentifiers.SingleOrDefault(it => it.Key == identifier);
            if (actor == null || actor.ResultCode != GetResultCode.Success)
                return null;

            return actor.UnwrapValue().Id;
        }

        /// <summary>
        /// Matches the service unit name, trimmed and case-insensitive, against the display names
        /// in OrgUnits, and the first match wins. Example: " north depot " matches a unit named
        /// "North Depot". A blank name gives null without searching.
        /// </summary>
        private int? ServiceOrganizationalUnitId(ExternalProductInstance source)
        {
            return string.IsNullOrWhiteSpace(source.ServiceOrganizationalUnit)
                ? null
                : OrgUnits.FirstOrDefault(it => string.Equals(it.DisplayName, source.ServiceOrganizationalUnit.Trim(), StringComparison.OrdinalIgnoreCase))?.Id;
        }

        /// <summary>
        /// Both the create and the update path call this. It only adds warnings and never stops the
        /// record. An owner that does not resolve is not reported here.
        /// </summary>
        private void WarnUnknownReferences(ExternalProductInstance source, OperationResult result)
        {
            if (!string.IsNullOrWhiteSpace(source.ServiceOrganizationalUnit))
            {
                var serviceOrganizationalUnitId = ServiceOrganizationalUnitId(source);
                if (serviceOrganizationalUnitId == null)
                {
                    result.Warnings.Add(string.Format(Resource.WarnProductInstanceServiceOrgUnitNotFound, source.ServiceOrganizationalUnit));
                }
            }

            if (!string.IsNullOrEmpty(source.UsedByIdentifier))
            {
                var customerActorId = CustomerActorId(source.UsedByIdentifier);
                if (customerActorId == null)
                {
                    result.Warnings.Add(string.Format(Resource.WarnProductInstanceUserNotFound, source.UsedByIdentifier));
                }
            }
        }

        /// <summary>
        /// Adds the owner update only when the owner identifier resolved successfully in the batch
        /// lookup. Otherwise the owner is left as it is, with no warning.
        /// </summary>
        private void GetSetCurrentOwnerModelUpdateIfNeeded(ExternalProductInstance source, List<IModelUpdateContract<ProductInstanceModel>> instanceModelUpdates)
        {
            if (string.IsNullOrEmpty(source.CurrentOwnerIdentifier))
            {
                return;
            }

            var actor = _actorsByIdentifiers.SingleOrDefault(abi => abi.Key == source.CurrentOwnerIdentifier);
            if (actor?.ResultCode != GetResultCode.Success)
            {
                return;
            }

            var actorValue = actor.UnwrapValue();
            instanceModelUpdates.Add(new SetProductInstanceCurrentOwnerModelUpdate()
            {
                CurrentOwner = new EntityDescriptor()
                {
                    Id = actorValue.Id,
                    DisplayValue = actorValue.ActorText,
                }
            });
        }

        /// <summary>
        /// A null sales price clears the stored price instead of leaving it unchanged. On update
        /// this runs only when SalesPrice is marked modified, so an emptied source column removes
        /// the price. Errors from either call are added to operationResult.
        /// </summary>
        private void AddSalesPriceToInstance(int productInstanceId, decimal? salesPrice, OperationResult operationResult)
        {
            if (salesPrice != null)
            {
                var result = _productInstanceApi.SetProductInstanceSalesPrice(new SetProductInstanceSalesPriceCommand
                {
                    ProductInstanceId = productInstanceId,
                    SalesPrice = salesPrice.Value
                });

                if (result.IsFailed)
                {
                    operationResult.Add(result.Error!);
                }

                return;
            }

            var clearSalesPriceResult = _productInstanceApi.ClearProductInstanceSalesPrice(new ClearProductInstanceSalesPriceCommand
            {
                ProductInstanceId = productInstanceId
            });

            if (clearSalesPriceResult.IsFailed)
            {
                operationResult.Add(clearSalesPriceResult.Error!);
            }
        }

        /// <summary>
        /// An unknown workflow system name adds a warning and no update, and the create still
        /// proceeds. An empty name does nothing.
        /// </summary>
        private void AddCommunicationWorkflowTypeToInstanceModelUpdate(ExternalProductInstance source, OperationResult operationResult, ICollection<IModelUpdateContract<ProductInstanceModel>> instanceModelUpdates)
        {
            if (string.IsNullOrEmpty(source.WorkflowCommunicationType))
            {
                return;
            }

            var workflowType = GetWorkflowType(source);

            if (workflowType != null)
            {
                instanceModelUpdates.Add(new SetCommunicationWorkflowUpdate
                {
                    CommunicationWorkflowTypeId = workflowType.Id
                });
            }
            else
            {
                operationResult.Warnings.Add("Communication Workflow type / service type " + source.WorkflowCommunicationType + " not found");
            }
        }

        private CommunicationWorkflowType? GetWorkflowType(ExternalProductInstance source)
        {
            return string.IsNullOrEmpty(source.WorkflowCommunicationType)
                ? null
                : _communicationWorkFlowTypes.SingleOrDefault(cwt => cwt.SystemName == source.WorkflowCommunicationType);
        }

        /// <summary>
        /// Turns one source text into the value field for its attribute kind, for the create path.
        /// Unparsable numbers and dates leave the field empty instead of failing. Unknown is
        /// accepted here and yields a value with no field set, while GetModificationInfo throws for
        /// it.
        /// </summary>
        private ProductInstanceAttributeValue CreateProductInstanceAttributeValue(KeyValuePair<ProductAttribute, string> attributeValue)
        {
            var productInstanceAttributeValue = new ProductInstanceAttributeValue { ProductAttribute = attributeValue.Key };

            switch (productInstanceAttributeValue.ProductAttribute.Kind)
            {
                case ProductAttributeKind.String:
                case ProductAttributeKind.StringOptions:
                    productInstanceAttributeValue.StringValue = attributeValue.Value;
                    break;
                case ProductAttributeKind.Int:
                    if (int.TryParse(attributeValue.Value, out var intValue))
                    {
                        productInstanceAttributeValue.IntValue = intValue;
                    }
                    break;
                case ProductAttributeKind.Decimal:
                    if (decimal.TryParse(attributeValue.Value, out var decimalValue))
                    {
                        productInstanceAttributeValue.DecimalValue = decimalValue;
                    }
                    break;
                case ProductAttributeKind.Memo:
                    productInstanceAttributeValue.MemoValue = attributeValue.Value;
                    break;
                case ProductAttributeKind.Url:
                    productInstanceAttributeValue.UrlValue = attributeValue.Value;
                    break;
                case ProductAttributeKind.Date:
                    if (DateTimeOffset.TryParse(attributeValue.Value, out var dateValue))
                    {
                        productInstanceAttributeValue.DateValue = dateValue;
                    }
                    break;
                case ProductAttributeKind.Catalog:
                    productInstanceAttributeValue.EntityIdValue = _catalogHelper.GetCatalogValue(attributeValue.Key.CatalogPreferences!.CatalogSystemName, attributeValue.Value)?.Value;
                    break;
                case ProductAttributeKind.Actor:
                    if (int.TryParse(attributeValue.Value, out var entityIdValue))
                    {
                        productInstanceAttributeValue.EntityIdValue = entityIdValue;
                    }
                    break;
                case ProductAttributeKind.IntOptions:
                case ProductAttributeKind.DecimalOptions:
                    throw new NotSupportedException("Option attribute values are currently not supported for import");
                case ProductAttributeKind.Boolean:
                    throw new Exception("Unexpected value for switch statement");
                default:
                    throw ExhaustiveMatch.Failed(productInstanceAttributeValue.ProductAttribute.Kind);
                case ProductAttributeKind.Unknown:
                    break;
            }

            return productInstanceAttributeValue;
        }

        /// <summary>
        /// Applies the recorded differences to an existing instance. The order is: a new appendix
        /// when the stock count differs, the sold notification, a separate product template update,
        /// one UpdateProductInstance call with all instance model updates and an optional product
        /// change, then the sales price and the stock entry. Later steps still run after a failed
        /// instance update, and their errors go into the same result.
        /// </summary>
        protected override OperationResult PersistUpdated(ProductInstanceModifications productInstanceModificationModel, ExternalProductInstance source, ExtendedProductInstance destination)
        {
            var operationResult = new OperationResult();
            if (productInstanceModificationModel.IsFieldModified(nameof(ExtendedProductInstance.StockCount)))
            {
                if (_settlementDraft == null)
                {
                    throw new Exception("Cannot find settlement draft");
                }

                // A new appendix is created for each record whose stock count differs.
                // AddInstanceToStock then finds _appendixNumber set and uses that appendix for
                // this record's entry.
                _appendixNumber = _appendixApi.CreateStockAppendix(new CreateStockAppendixCommand
                {
                    StockDraftId = _settlementDraft.StockDraft.Id
                }).UnwrapValue().AppendixNo;
            }

            // destination.ProductInstance must be set here, because the ! and later Id reads
            // depend on it. A destination that already has SoldAt is not notified again.
            HandleIsSoldIfNeeded(source, destination.ProductInstance!.Id, destination.ProductInstance?.SoldAt != null);

            var productInstanceModelUpdates = new List<IModelUpdateContract<ProductInstanceModel>>();

            // The product change is prepared only when the product identifier differs and
            // resolves. An unresolved product adds an error to operationResult, and the rest of
            // the update still runs against the old product.
            var changeProductInstanceProductModel = !productInstanceModificationModel.IsFieldModified(nameof(ExternalProductInstance.ProductIdentifier))
                    || !GetProductInfo(source, operationResult, out var productInfo) ?
                        null :
                        new ChangeProductInstanceProductModel() { ProductId = productInfo.Id };

            // The command holds a reference to productInstanceModelUpdates, so updates appended
            // below are still sent when HandleUpdateAndWarnings runs it.
            var updCmd = new UpdateProductInstanceCommand
            {
                EntityId = destination.ProductInstance.Id,
                ModelUpdates = productInstanceModelUpdates,
                ChangeProductModel = changeProductInstanceProductModel != null ? Optional.New(changeProductInstanceProductModel) : null
            };

            WarnUnknownReferences(source, operationResult);

            var changeProductInstanceModel = AddChangeProductInstanceModelIfNeeded(productInstanceModificationModel, source, productInstanceModelUpdates);

            if (productInstanceModificationModel.IsFieldModified(nameof(ExternalProductInstance.WorkflowCommunicationType)))
            {
                productInstanceModelUpdates.Add(new SetCommunicationWorkflowUpdate
                {
                    CommunicationWorkflowTypeId = productInstanceModificationModel.NewCommunicationWorkFlowTypeId,
                });
            }

            // A difference in IsUsed is sent as a mark-used update, which carries no value of its
            // own.
            if (productInstanceModificationModel.IsFieldModified(nameof(ExternalProductInstance.IsUsed)))
            {
                productInstanceModelUpdates.Add(new MarkProductInstanceUsedModelUpdate());
            }

            if (productInstanceModificationModel.IsFieldModified(nameof(ExternalProductInstance.PurchasePrice)))
            {
                AddPurchasePriceModelUpdate(source, productInstanceModelUpdates);
            }

            if (productInstanceModificationModel.IsFieldModified(nameof(ExternalProductInstance.CurrentOwnerIdentifier)))
            {
                GetSetCurrentOwnerModelUpdateIfNeeded(source, productInstanceModelUpdates);
            }

            // The address helper checks the AddressLine1 entry itself, so it is called without a
            // condition here.
            AddAddressModelUpdate(productInstanceModificationModel, source, productInstanceModelUpdates);

            // The template is set on the product, not the instance, so it applies to every
            // instance of that product. The ! assumes a template is configured whenever this field
            // is marked modified.
            if (productInstanceModificationModel.IsFieldModified(ProductInstancesImportAction.InstanceTemplate))
            {
                var updateProductCommand = new UpdateProductCommand()
                {
                    EntityId = destination.ProductInstance.Product.Id,
                    ModelUpdates = new List<IModelUpdateContract<ProductUpdateModel>>
                    {
                        new ChangeProductModelUpdate
                        {
                            InstanceTemplateId = Optional.ToOptionalNullable(_instanceTemplate!.Id)
                        }
                    },
                };

                var updateProductResult = _productApi.UpdateProduct(updateProductCommand);
                if (updateProductResult.IsFailed)
                {
                    operationResult.Errors.Add(updateProductResult.Error);
                }
            }

            var instanceAttributeUpdates = new List<SetProductInstanceAttributeValueModelUpdate>();

            foreach (var modifiedAttribute in productInstanceModificationModel.ModifiedAttributes)
            {
                UpdateAttribute(instanceAttributeUpdates, modifiedAttribute);
            }

            if (instanceAttributeUpdates.Any())
            {
                productInstanceModelUpdates.AddRange(instanceAttributeUpdates);
            }

            // Runs the assembled instance update, with a retry when the registration number
            // clashes.
            HandleUpdateAndWarnings(destination, updCmd, operationResult, changeProductInstanceModel, productInstanceModelUpdates, changeProductInstanceProductModel);

            if (productInstanceModificationModel.IsFieldModified(nameof(ExternalProductInstance.SalesPrice)))
            {
                AddSalesPriceToInstance(destination.ProductInstance.Id, source.SalesPrice, operationResult);
            }

            if (productInstanceModificationModel.IsFieldModified(nameof(ExtendedProductInstance.StockCount)))
            {
                // The stock entry uses the instance's stored serial number and passes the
                // destination, so the unbooked-line check applies and a machine already waiting in
                // the draft is not added twice.
                AddInstanceToStock(destination.ProductInstance.Product.Id, source, destination, operationResult, destination.ProductInstance.SerialNumber);
            }
            return operationResult;
        }

        /// <summary>
        /// Sends the update and retries only when the error names the registration number index,
        /// emptying that number. The retry first runs without the product change. When it succeeds
        /// and a product change was requested, a third call sends the product change again.
        /// Example: product change plus duplicate number → call 1 fails, call 2 clears the number
        /// on the old product, call 3 moves the instance to the new product. Any other failure is
        /// recorded without a retry.
        /// </summary>
        private void HandleUpdateAndWarnings(ExtendedProductInstance? destination, UpdateProductInstanceCommand updCmd, OperationResult result, ChangeProductInstanceModelUpdate? changeProductInstanceModel, List<IModelUpdateContract<ProductInstanceModel>> modelUpdates, ChangeProductInstanceProductModel? changeProductInstanceProductModel)
        {
            var updResult = _productInstanceApi.UpdateProductInstance(updCmd);
            if (!updResult.IsFailed)
            {
                return;
            }

            // check for error messages about registration number (not unique) and retry without registration number
            var duplicateRegistrationNumber = updResult.Error?.Data?.Contains("'IX_ProductId_RegistrationNumber'");
            // Missing error data, or data without the quoted index name, counts as another failure
            // and is recorded as it is.
            if (!duplicateRegistrationNumber.GetValueOrDefault())
            {
                result.Add(updResult.Error!);
                return;
            }

            // An existing change model is edited in place. It is already in modelUpdates through
            // AddChangeProductInstanceModelIfNeeded, so only a newly created one is appended.
            if (changeProductInstanceModel != null)
            {
                changeProductInstanceModel.RegistrationNumber = Optional.New(""); // setting this to null does not remove the registration number
                result.Warnings.Add($"Duplicate registration number on new base product. Trying to remove registration number: {destination?.ProductInstance?.RegistrationNumber}");
            }
            else
            {
                changeProductInstanceModel = new ChangeProductInstanceModelUpdate { RegistrationNumber = Optional.New("") };
                result.Warnings.Add($"Duplicate registration number. Trying to remove registration number: {destination?.ProductInstance?.RegistrationNumber}");
                modelUpdates.Add(changeProductInstanceModel);
            }

            updCmd.ChangeProductModel = null;
            updResult = _productInstanceApi.UpdateProductInstance(updCmd);

            if (!updResult.IsFailed && changeProductInstanceProductModel != null)
            {
                updCmd.ChangeProductModel = Optional.New(changeProductInstanceProductModel);
                updResult = _productInstanceApi.UpdateProductInstance(updCmd);
            }

            if (updResult.IsFailed)
            {
                result.Add(updResult.Error!);
            }
        }

        /// <summary>
        /// Builds one change model when any listed field is modified, filling only the modified
        /// fields. The others stay null and are left out of the update. An empty ExternalNumber is
        /// sent as null, and a service unit or user that does not resolve is sent as a null id.
        /// Address, price and owner fields are handled by their own model updates.
        /// </summary>
        private ChangeProductInstanceModelUpdate? AddChangeProductInstanceModelIfNeeded(ProductInstanceModifications productInstanceModificationModel, ExternalProductInstance source,
            List<IModelUpdateContract<ProductInstanceModel>> modelUpdates)
        {
            var changeProductInstanceModel = new[]
                {
                    nameof(ExternalProductInstance.DisplayName),
                    nameof(ExternalProductInstance.BarCode),
                    nameof(ExternalProductInstance.RegistrationNo),
                    nameof(ExternalProductInstance.DiscountPrice),
                    nameof(ExternalProductInstance.WorkflowCommunicationInitiationDate),
                    nameof(ExternalProductInstance.LastServicedAt),
                    nameof(ExternalProductInstance.ExternalNumber),
                    nameof(ExternalProductInstance.ConstructionDate),
                    nameof(ExternalProductInstance.ServiceOrganizationalUnit),
                    nameof(ExternalProductInstance.UsedByIdentifier),
                }
                .Any(productInstanceModificationModel.IsFieldModified)
                    ? new ChangeProductInstanceModelUpdate()
                    {
                        DisplayName = productInstanceModificationModel.IsFieldModified(nameof(ExternalProductInstance.DisplayName)) ? Optional.New(source.DisplayName) : null,
                        DiscountSalesPrice = productInstanceModificationModel.IsFieldModified(nameof(ExternalProductInstance.DiscountPrice)) ? Optional.New(source.DiscountPrice) : null,
                        BarCode = productInstanceModificationModel.IsFieldModified(nameof(ExternalProductInstance.BarCode)) ? Optional.New(source.BarCode) : null,
                        RegistrationNumber = productInstanceModificationModel.IsFieldModified(nameof(ExternalProductInstance.RegistrationNo)) ? Optional.New(source.RegistrationNo) : null,
                        ServiceInitiationDate = productInstanceModificationModel.IsFieldModified(nameof(ExternalProductInstance.WorkflowCommunicationInitiationDate)) ? Optional.ToOptionalNullable(source.WorkflowCommunicationInitiationDate) : null,
                        LastServicedAt = productInstanceModificationModel.IsFieldModified(nameof(ExternalProductInstance.LastServicedAt)) ? Optional.New<DateTimeOffset?>(source.LastServicedAt.HasValue ? new DateTimeOffset(source.LastServicedAt.Value) : null) : null,
                        ExternalNumber = productInstanceModificationModel.IsFieldModified(nameof(ExternalProductInstance.ExternalNumber)) ? Optional.New(string.IsNullOrEmpty(source.ExternalNumber) ? null : source.ExternalNumber) : null,
                        ConstructionDate = productInstanceModificationModel.IsFieldModified(nameof(ExternalProductInstance.ConstructionDate)) ? Optional.New<DateTimeOffset?>(source.ConstructionDate.HasValue ? new DateTimeOffset(source.ConstructionDate.Value) : null) : null,
                        ServiceOrganizationUnitId = productInstanceModificationModel.IsFieldModified(nameof(ExternalProductInstance.ServiceOrganizationalUnit)) ? Optional.New<int?>(ServiceOrganizationalUnitId(source)) : null,
                        UsedByActorId = productInstanceModificationModel.IsFieldModified(nameof(ExternalProductInstance.UsedByIdentifier)) ? Optional.New<int?>(CustomerActorId(source.UsedByIdentifier)) : null
                    }
                    : null;

            if (changeProductInstanceModel != null)
            {
                modelUpdates.Add(changeProductInstanceModel);
            }

            return changeProductInstanceModel;
        }

        /// <summary>
        /// Sends all address parts when AddressLine1 has text, and otherwise a remove update. Only
        /// the AddressLine1 entry is checked, which is why GetSourceList moves a lone second line
        /// into the first.
        /// </summary>
        private static void AddAddressModelUpdate(ProductInstanceModifications productInstanceModificationModel, ExternalProductInstance source,
            List<IModelUpdateContract<ProductInstanceModel>> modelUpdates)
        {
            if (!productInstanceModificationModel.IsFieldModified(nameof(ExternalProductInstance.AddressLine1)))
            {
                // we currently support only complete address types and if source contains no addess, the remove address flag is shown in the prepare GUI
                return;
            }

            if (!string.IsNullOrEmpty(source.AddressLine1))
            {
                modelUpdates.Add(new SetProductInstanceAddressModelUpdate
                {
                    AddressLine1 = source.AddressLine1,
                    AddressLine2 = source.AddressLine2,
                    PostalCode = source.PostalCode,
                    PostalDistrict = source.PostalDistrict,
                    Country = source.Country
                });
            }
            else
            {
                modelUpdates.Add(new RemoveProductInstanceAddressModelUpdate());
            }                
        }

        /// <summary>
        /// Each filled field becomes an Optional, and empty strings and missing values become null.
        /// A value built by GetModificationInfo or CreateProductInstanceAttributeValue has only its
        /// kind's field set, so the update carries just that field.
        /// </summary>
        private void UpdateAttribute(ICollection<SetProductInstanceAttributeValueModelUpdate> instanceAttributeUpdates, ProductInstanceAttributeValue attributeValue)
        {
            instanceAttributeUpdates.Add(new SetProductInstanceAttributeValueModelUpdate
                {
                    ProductAttributeId = attributeValue.ProductAttribute.Id,
                    StringValue = !string.IsNullOrEmpty(attributeValue.StringValue) ? Optional.New(attributeValue.StringValue) : null,
                    DateValue = attributeValue.DateValue.HasValue ? Optional.New(attributeValue.DateValue.Value) : null,
                    DecimalValue = attributeValue.DecimalValue.HasValue ? Optional.New(attributeValue.DecimalValue.Value) : null,
                    MemoValue = !string.IsNullOrEmpty(attributeValue.MemoValue) ? Optional.New(attributeValue.MemoValue) : null,
                    IntValue = attributeValue.IntValue.HasValue ? Optional.New(attributeValue.IntValue.Value) : null,
                    EntityIdValue = attributeValue.EntityIdValue.HasValue ? Optional.New(attributeValue.EntityIdValue.Value) : null
                }
            );
        }

        /// <summary>
        /// Adds one unit of the product to the target stock draft, then attaches an instance draft
        /// with serial number, barcode, used flags and workflow type. Only State "O" with no
        /// existing stock entries gets past the first check. A missing draft throws.
        /// </summary>
        private void AddInstanceToStock(int productId, ExternalProductInstance source, ExtendedProductInstance? newEntity, OperationResult result, string? serialNumber)
        {
            if ((newEntity?.StockCount ?? 0) != 0 || (source.State != "O")) // not entry for sold and not in repair product instances. 'O' evaluated later in modifications
            {
                return;
            }

            var draftInfo = _settlementDraft ?? throw new Exception("Cannot find settlement draft");

            // A machine already waiting in an unbooked line of this stock draft is not entered a second time.
            if (newEntity is not null && serialNumber is not null && HasUnbookedLine(draftInfo.StockDraft.Id, productId, serialNumber))
            {
                result.Warnings.Add($"Machine {source.Identifier} ({serialNumber}) waits in the stock draft '{draftInfo.StockDraft.DisplayName}' already: not added again.");
                return;
            }

            // The appendix is created when first needed and then reused by later entries.
            if (!_appendixNumber.HasValue)
            {
                _appendixNumber = _appendixApi.CreateStockAppendix(new CreateStockAppendixCommand
                {
                    StockDraftId = draftInfo.StockDraft.Id
                }).UnwrapValue().AppendixNo;
            }
            
            // Missing purchase and sales prices are sent as 0, and a missing stock date falls back
            // to the current local time.
            var createEntryResult = _stockDraftEntryApi.CreateStockDraftEntry(new CreateStockDraftEntryCommand
            {
                Count = 1,
                ProductId = productId,
                StockDraftId = draftInfo.StockDraft.Id,
                AppendixNo = _appendixNumber!.Value,
                CostPrice = Optional.New(source.PurchasePrice.GetValueOrDefault()),
                ProductLocationId = _productLocation.Id,
                SalesPrice = Optional.New(source.SalesPrice.GetValueOrDefault()),
                StockDate = source.StockDate ?? DateTimeOffset.Now,
                OrganizationalUnitId = OrganizationalUnitId
            });
            
            if (createEntryResult.IsFailed)
            {
                if (createEntryResult.ErrorOrValue.Error is { } error)
                {
                    result.Add(error);
                }

                return;
            }

            // Without a serial number the entry stays a count-only line with no instance draft.
            if (serialNumber is null)
            {
                return;
            }

            var workflowType = GetWorkflowType(source);

            var modelUpdates = new List<IModelUpdateContract<StockProductInstanceDraft>>
            {
                new ChangeStockProductInstanceDraftModelUpdate
                {
                    Barcode = Optional.New(source.BarCode ?? source.Identifier),
                    SerialNumber = Optional.New(serialNumber),
                    IsUsed = Optional.New(source.IsUsed),
                    IsSecondHand = source.IsSecondHand.HasValue ? Optional.New<bool?>(source.IsSecondHand.Value) : null,
                    CommunicationWorkflowTypeId = workflowType is not null ? Optional.New<int?>(workflowType.Id) : null
                }
            };

            // The instance draft is tied to the entry just created through its id. A failure here
            // leaves the count line in the draft and records the error.
            var createInstanceDraftResult = _stockDraftInstanceEntryApi.CreateStockProductInstanceDraft(new CreateStockProductInstanceDraftCommand()
            {
                SerialNumber = serialNumber,
                StockDraftEntryId = createEntryResult.UnwrapValue().Id,
                ModelUpdates = modelUpdates
            });

            if (createInstanceDraftResult.IsFailed)
            {
                if (createInstanceDraftResult.ErrorOrValue.Error is { } error)
                {
                    result.Add(error);
                }
            }
        }

        /// <summary>
        /// Requests up to 50 unbooked entries of this draft and product whose instance serial
        /// matches the pattern. It then repeats an exact comparison, ignoring case, on the returned
        /// instance drafts. Entries beyond the first 50 are not examined.
        /// </summary>
        private bool HasUnbookedLine(int stockDraftId, int productId, string serialNumber) => _stockDraftEntryApi
            .GetStockDraftEntriesPage(new GetStockDraftEntriesPageRequest
            {
                Offset = 0,
                Count = 50,
                StockDraftId = Optional.ToOptional(stockDraftId),
                ProductId = Optional.ToOptional(productId),
                ProductInstanceSerialNumberPattern = Optional.ToOptional(serialNumber),
                IsBookedOptions = Optional.ToOptional(BoolFilterOptions.No)
            })
            .UnwrapValue()
            .Entries
            .Any(entry => entry.ProductInstanceDrafts?.Any(it => string.Equals(it.SerialNumber, serialNumber, StringComparison.OrdinalIgnoreCase)) == true);

        /// <summary>
        /// A missing purchase price is sent as 0. PersistNew always calls this, so new instances
        /// without a price get 0, while PersistUpdated calls it only when PurchasePrice is marked
        /// modified.
        /// </summary>
        private void AddPurchasePriceModelUpdate(ExternalProductInstance source,
            List<IModelUpdateContract<ProductInstanceModel>> modelUpdates)
        {
            modelUpdates.Add(new SetProductInstancePurchasePriceModelUpdate
            {
                PurchasePrice = source.PurchasePrice.GetValueOrDefault()
            });
        }

        /// <summary>
        /// Removal of instances is rejected in every case.
        /// </summary>
        protected override OperationResult Delete(ExtendedProductInstance newEntity)
        {
            throw new NotSupportedException();
        }
    }
}
