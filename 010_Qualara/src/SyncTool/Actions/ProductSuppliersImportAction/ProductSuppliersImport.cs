/*
 * Imports product-to-supplier links from an OLE DB source into the product supplier service. It
 * pairs source rows with existing links by a composite key, the product identifier and the
 * supplier identifier joined with '@'. GetSourceList reads the rows and keys them.
 * GetDestinationList splits the same keys, loads products and supplier actors in bulk into the
 * three dictionaries, and builds one destination for each link that already exists. PersistUpdated
 * and Delete change or remove existing links, and PersistNew creates missing ones. PersistNew and
 * GetDestinationIdentifier read the dictionaries that GetDestinationList fills, so
 * GetDestinationList has to run before them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Extensions;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;

namespace Qualara.SyncTool.Actions.ProductSuppliersImportAction
{
    /// <summary>
    /// Serves as both source and destination. A source fills the identifier, price and flag fields
    /// from the reader, and a destination also holds the existing ProductSupplier and its supplier
    /// Actor.
    /// </summary>
    public class ProductSupplierExtended
    {
        public decimal? CostPrice;
        
        public string ProductIdentifier;
        public string ProductSupplierIdentifier;
        public string SupplierIdentifier;
        public bool IsPrimary;
        /// <summary>
        /// Marks a source row as a removal request; destinations are built with it left at false.
        /// </summary>
        public bool IsDelete;
        
        public ProductSupplier ProductSupplier;
        public Actor Supplier { get; set; }
    }

    public class ProductSuppliersImport : BaseEntityImportV2<ProductSupplierExtended, ProductSupplierExtended, BaseModificationInfo, BaseImportOptions>
    {
        private readonly IActorApiServiceClient _actorApiServiceClient;
        private readonly IProductApiServiceClient _productsApiServiceClient;
        private readonly IProductSupplierApiServiceClient _productSuppliersApiServiceClient;
        
        /// <summary>
        /// Supplier actors keyed by the string value of their SupplierIdentifier EAV field, used to
        /// resolve source rows to actors.
        /// </summary>
        private Dictionary<string, Actor> _actorIdentifierActorMapping;
        /// <summary>
        /// The same actors keyed by actor Id; GetDestinationIdentifier uses it to turn a
        /// destination's supplier back into its identifier.
        /// </summary>
        private Dictionary<int, Actor> _actorIdActorMapping;
        /// <summary>
        /// Holds full Product objects keyed by Identifier, not just ids.
        /// </summary>
        private Dictionary<string, Product> _productIdentifierIdMapping;

        public ProductSuppliersImport(ModelController modelController, BaseImportOptions importOptions) : base(modelController, importOptions)
        {
            _productSuppliersApiServiceClient = AppContainer.Resolve<IProductSupplierApiServiceClient>();
            _productsApiServiceClient = AppContainer.Resolve<IProductApiServiceClient>();
            _actorApiServiceClient = AppContainer.Resolve<IActorApiServiceClient>();
        }

        /// <summary>
        /// Rebuilds the product dictionary from one batched lookup of the distinct identifiers.
        /// Keyed results that are not Success are left out, so a later TryGetValue miss means an
        /// unknown product.
        /// </summary>
        private void FetchProductMappings(IList<string> productIdentifiers)
        {
            _productIdentifierIdMapping = new Dictionary<string, Product>();
            
            var productsResponse = _productsApiServiceClient
                .GetProductsByIdentifiers(new GetProductsByIdentifiersRequest
                {
                    Identifiers = productIdentifiers
                        .Distinct().ToList()
                }).UnwrapValue();
            
            var allProducts = productsResponse
                .Where(kr => kr.ResultCode == Qualara.Core.Contract.Api.Response.Result.GetResultCode.Success)
                .Select(keyedResult => keyedResult.UnwrapValue()).ToList();
            
            // ToDictionary needs the returned products to have unique identifiers.
            _productIdentifierIdMapping.AddRange(allProducts.ToDictionary(product => product.Identifier, product => product));
        }

        /// <summary>
        /// Returns the first EAV field whose field system name matches, or null when the actor has
        /// none.
        /// </summary>
        private static ActorEavFieldValue GetEavField(Actor dest, string fieldName)
        {
            return dest.EavFields.FirstOrDefault(eavField => eavField.EavFieldValue.Field.SystemName == fieldName);
        }
        
        /// <summary>
        /// Drops blank and whitespace identifiers first. If none remain, it returns before creating
        /// the dictionaries, which keep their earlier values.
        /// </summary>
        private void FetchActorMappings(IList<string> actorIdentifiers)
        {
            actorIdentifiers = actorIdentifiers.Where(ai => !string.IsNullOrWhiteSpace(ai)).ToList();
            if (!actorIdentifiers.Any())
                return;
            
            _actorIdentifierActorMapping = new Dictionary<string, Actor>();
            _actorIdActorMapping = new Dictionary<int, Actor>();
            
            // The lookup is limited to the "Supplier" role and passes ActorProperties.Fields as
            // the properties to load; the EAV lookups below read each actor's EavFields.
            var actorsResponse = ActorIdentifiers.GetActorsByIdentifiersCompat(_actorApiServiceClient, new GetActorsByIdentifiersRequest
                {
                    Identifiers = actorIdentifiers.Distinct().ToList(),
                    RoleSystemName = "Supplier",
                    PropertiesToLoad = ActorProperties.Fields
                })
                .UnwrapValue();
            
            var allActors = actorsResponse
                .Where(keyedResult => keyedResult.ResultCode == Qualara.Core.Contract.Api.Response.Result.GetResultCode.Success)
                .Select(result => result.UnwrapValue()).ToList();
            
            // Keys actors by their SupplierIdentifier EAV value, so the returned actors must have
            // distinct values for ToDictionary to succeed.
            _actorIdentifierActorMapping.AddRange(allActors.ToDictionary(
                actor => GetEavField(actor, "SupplierIdentifier")
                    .EavFieldValue.StringValue, actor => actor));
            
            _actorIdActorMapping.AddRange(allActors.ToDictionary(actor => actor.Id, actor => actor));
        }
        
        /// <summary>
        /// Handles a source that has an existing destination. A delete request goes straight to
        /// Delete. Otherwise only the fields the modification info marks as modified are sent, and
        /// the main-supplier flag is switched through its own command.
        /// </summary>
        protected override OperationResult PersistUpdated(BaseModificationInfo modificationModel, ProductSupplierExtended source, ProductSupplierExtended destination)
        {
            if (source.IsDelete)
            {
                return Delete(destination);
            }
            
            var result = new OperationResult();
            
            if (destination.ProductSupplier == null)
            {
                result.Add(new Error(ErrorCode.NotExists, $"Product supplier {modificationModel.Identifier} not found", ""));
                return result;
            }
            
            var modelUpdates = new List<IModelUpdateContract<ProductSupplier>>
            {
                new ChangeProductSupplierModelUpdate()
                {
                    // An unmodified field is passed as null instead of an Optional. For example, a
                    // changed cost price with an unchanged supplier identifier sends only
                    // CostPrice.
                    CostPrice = modificationModel.IsFieldModified(ProductSuppliersImportAction.CostPrice) ? Optional.New<decimal?>(source.CostPrice) : null,
                    SupplierIdentifier = modificationModel.IsFieldModified(ProductSuppliersImportAction.ProductSupplierIdentifier) ? Optional.New<string>(source.ProductSupplierIdentifier)  : null
                }
            };
            
            var response = _productSuppliersApiServiceClient.UpdateProductSupplier(new UpdateProductSupplierCommand
            {
                EntityId = destination.ProductSupplier.Id,
                ModelUpdates = modelUpdates
            });
            // An update failure is recorded in the result but does not stop the IsPrimary step
            // below.
            if (response.IsFailed)
            {
                result.Add(response.Error);
            }

            // IsPrimary is not part of the model update. True calls MarkProductSupplierAsMain and
            // false calls MarkProductSupplierAsNotMain; each is followed by EnsureSuccess and does
            // not add to result.
            if (modificationModel.IsFieldModified(ProductSuppliersImportAction.IsPrimary))
            {
                if (source.IsPrimary)
                {
                    _productSuppliersApiServiceClient.MarkProductSupplierAsMain(new MarkProductSupplierAsMainCommand
                    {
                        ProductSupplierId = destination.ProductSupplier.Id
                    }).EnsureSuccess();
                }
                else
                {
                    _productSuppliersApiServiceClient.MarkProductSupplierAsNotMain(new MarkProductSupplierAsNotMainCommand
                    {
                        ProductSupplierId = destination.ProductSupplier.Id
                    }).EnsureSuccess();
                }
            }

            return result;
        }

        /// <summary>
        /// Deletes by the destination's ProductSupplier Id and adds a failed response's Error to
        /// the returned result.
        /// </summary>
        protected override OperationResult Delete(ProductSupplierExtended newEntity)
        {
            var result = new OperationResult();
            var response = _productSuppliersApiServiceClient.DeleteProductSupplier(new DeleteProductSupplierCommand
            {
                EntityId = newEntity.ProductSupplier.Id
            });

            if (response.IsFailed)
            {
                result.Add(response.Error);
            }

            return result;
        }

        /// <summary>
        /// Builds the destination key in the same 'product@supplier' form as GetSourceIdentifier.
        /// The supplier part comes from the SupplierIdentifier EAV field of the actor found by
        /// Supplier.Id. If the actor or field is missing, the suffix is empty: product P1 gives
        /// 'P1@', which cannot equal a source key such as 'P1@S7'.
        /// </summary>
        protected override string GetDestinationIdentifier(ProductSupplierExtended dest)
        {
            var supplierIdentifier = _actorIdActorMapping.TryGetValue(dest.Supplier.Id, out var actor)
                ? GetEavField(actor, "SupplierIdentifier")?.EavFieldValue?.StringValue ?? ""
                : "";
            return $"{dest.ProductIdentifier}@{supplierIdentifier}";
        }

        protected override IList<ProductSupplierExtended> GetDestinationList(HashSet<string> identifiersToFetch)
        {
            // Splits each key at '@' and takes the first and last pieces. 'P1@S7' gives P1 and S7;
            // a key without '@' gives its whole text for both parts.
            var productIdentifierSupplierIdentifierPair = identifiersToFetch.Select((toFetch) => {
                var split = toFetch.Split('@');
                return new KeyValuePair<string, string>(split.First(), split.Last());
            }).ToList();
            var productIdentifiers = productIdentifierSupplierIdentifierPair.Select(kvp => kvp.Key).ToList();
            // Both bulk lookups run before the loop so the dictionaries are ready for it and for
            // the later persist methods.
            FetchProductMappings(productIdentifiers);
            var supplierIdentifiers = productIdentifierSupplierIdentifierPair.Select(kvp => kvp.Value).ToList();
            FetchActorMappings(supplierIdentifiers);

            var result = new List<ProductSupplierExtended>();
            // Grouping by product fetches each product's suppliers once. Keys P1@S7 and P1@S9 need
            // a single GetProductSuppliers call.
            var groups = productIdentifierSupplierIdentifierPair.GroupBy(productAndSupplier => productAndSupplier.Key);
            foreach (var productAndSuppliers in groups)
            {
                // A product missing from the mapping yields an empty list, so none of its keys get
                // a destination.
                var productSuppliers = _productIdentifierIdMapping.TryGetValue(productAndSuppliers.Key, out var product)
                    ? _productSuppliersApiServiceClient.GetProductSuppliers(new GetProductSuppliersRequest
                    {
                        ProductId = product.Id
                    }).UnwrapValue()
                    : new List<ProductSupplier>();

                foreach (var supplierIdentifier in productAndSuppliers.Select((grp) => grp.Value).ToList())
                {
                    // Suppliers that did not resolve to an actor produce no destination.
                    if (!_actorIdentifierActorMapping.TryGetValue(supplierIdentifier, out var supplier))
                    {
                        continue;
                    }

                    // SingleOrDefault expects at most one existing link per supplier actor on the
                    // product. No link leaves that key with no destination.
                    var productSupplier = productSuppliers.SingleOrDefault((ps) => ps.SupplierActorId == supplier.Id);

                    if (productSupplier == null)
                    {
                        continue;
                    }
                    
                    // Copies the link's current values so GetModificationInfo compares the source
                    // against what the service holds now.
                    var destination = new ProductSupplierExtended
                    {
                        ProductIdentifier = productAndSuppliers.Key,
                        SupplierIdentifier = supplierIdentifier,
                        ProductSupplier = productSupplier,
                        IsPrimary = productSupplier?.IsMain ?? false,
                        CostPrice = productSupplier?.CostPrice,
                        ProductSupplierIdentifier = productSupplier?.SupplierIdentifier,
                        Supplier = supplier
                    };
                    
                    result.Add(destination);
                }
            }

            return result;
        }

        /// <summary>
        /// Composite key 'ProductIdentifier@SupplierIdentifier', taken directly from the row.
        /// </summary>
        protected override string GetSourceIdentifier(ProductSupplierExtended src)
        {
            return $"{src.ProductIdentifier}@{src.SupplierIdentifier}";
        }

        /// <summary>
        /// Reads rows through the OLE DB retriever. The lambda fills each row object and returns
        /// whether the row is kept.
        /// </summary>
        protected override Dictionary<string, ProductSupplierExtended> GetSourceList(out bool hasMoreRows, HashSet<string> allIdentifiersInSource)
        {
            hasMoreRows = false;

        var result = _oleDbDataRetriever.Process((reader, productSupplier) =>
            {
                // The product identifier goes through FixNotValidIdentifierChars before it becomes
                // part of the key.
                productSupplier.ProductIdentifier = Actions.ProductsImportAction.ProductsUtils.FixNotValidIdentifierChars(reader.GetStringOrNull(ProductSuppliersImportAction.ProductIdentifier));
                productSupplier.ProductSupplierIdentifier = reader.GetStringOrNull(ProductSuppliersImportAction.ProductSupplierIdentifier);
                productSupplier.SupplierIdentifier = reader.GetStringOrNull(ProductSuppliersImportAction.SupplierIdentifier);
                productSupplier.CostPrice = reader.GetDecimalOrNull(ProductSuppliersImportAction.CostPrice, 2);
                productSupplier.IsPrimary = reader.GetBooleanOrDefault(ProductSuppliersImportAction.IsPrimary, false);
                productSupplier.IsDelete = reader.GetBooleanOrDefault(BaseImportActionParameterNames.IsDelete, false);
                
                // A row is kept only if its product identifier is not blank or whitespace and its
                // supplier identifier is not empty.
                return !string.IsNullOrWhiteSpace(productSupplier.ProductIdentifier) && !string.IsNullOrEmpty(productSupplier.SupplierIdentifier);
            }, out hasMoreRows);
            
            result = RemoveDuplicates(result, allIdentifiersInSource);

            // Keys the remaining rows by GetSourceIdentifier; a null result gives an empty
            // dictionary.
            return result?.ToDictionary(GetSourceIdentifier, src => src) ?? new Dictionary<string, ProductSupplierExtended>();
        }

        /// <summary>
        /// Registers the four compared fields. IsDelete is compared against a constant false,
        /// because destinations carry no delete flag.
        /// </summary>
        protected override void GetModificationInfo(ProductSupplierExtended source, ProductSupplierExtended destination, BaseModificationInfo baseModificationInfo)
        {
            baseModificationInfo.AddModificationInfo(ProductSuppliersImportAction.ProductSupplierIdentifier, source.ProductSupplierIdentifier, destination.ProductSupplierIdentifier, true, null, false);
            baseModificationInfo.AddModificationInfo(ProductSuppliersImportAction.CostPrice, source.CostPrice, destination.CostPrice, 0.0M, true,
                null, false);
            baseModificationInfo.AddModificationInfo(ProductSuppliersImportAction.IsPrimary, source.IsPrimary, destination.IsPrimary, true, null, false);
            baseModificationInfo.AddModificationInfo(BaseImportActionParameterNames.IsDelete, source.IsDelete, false, true, null, false);
        }

        /// <summary>
        /// Creates a link for each source passed in and returns one OperationResult per source key.
        /// The entry is added first, so every source appears even when it is skipped with an error.
        /// </summary>
        protected override Dictionary<string, OperationResult> PersistNew(IList<ProductSupplierExtended> sources)
        {
            var results = new Dictionary<string, OperationResult>();

            foreach (var productSupplier in sources)
            {
                var operationResult = new OperationResult();
                results.Add(GetSourceIdentifier(productSupplier), operationResult);

                // A delete request with no existing link is reported as NotExists, and nothing is
                // created for it.
                if (productSupplier.IsDelete)
                {
                    operationResult.Add(new Error(ErrorCode.NotExists, $"Product supplier {GetSourceIdentifier(productSupplier)} not found for delete", ""));
                    continue;
                }

                // Supplier and product are resolved through the dictionaries filled in
                // GetDestinationList. A miss on either adds a Validation error and creates
                // nothing.
                if (!_actorIdentifierActorMapping.TryGetValue(productSupplier.SupplierIdentifier, out var actor))
                {
                    operationResult.Add(new Error(ErrorCode.Validation, $"Cannot find supplier identifier{productSupplier.SupplierIdentifier}", ""));
                    continue;
                }
                
                if (!_productIdentifierIdMapping.TryGetValue(productSupplier.ProductIdentifier, out var product))
                {
                    operationResult.Add(new Error(ErrorCode.Validation, $"Cannot find product identifier{productSupplier.ProductIdentifier}", ""));
                    continue;
                }
                
                // MarkAsMain is always sent with the row's flag. The supplier's own identifier is
                // sent only when it is non-empty.
                var response = _productSuppliersApiServiceClient.CreateProductSupplier(new CreateProductSupplierCommand
                    {
                        Product = new ProductReference()
                        {
                            Id = product.Id
                        },
                        MarkAsMain = Optional.New<bool>(productSupplier.IsPrimary), 
                        SupplierIdentifier =  !string.IsNullOrEmpty(productSupplier.ProductSupplierIdentifier) ? Optional.New<string>(productSupplier.ProductSupplierIdentifier) : null, 
                        SupplierActorId = actor.Id,
                        CostPrice = productSupplier.CostPrice
                    }
                );
                // A failed response adds its error only when one is present; success is just
                // logged.
                if (response.IsFailed)
                {
                    if (response.ErrorOrValue.Error != null)
                    {
                        operationResult.Add(response.ErrorOrValue.Error);
                    }
                }
                else
                {
                    Logger.Debug("OK " + productSupplier.ProductIdentifier);
                }
            }

            return results;
        }
    }
}
