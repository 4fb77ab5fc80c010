/*
 * Syncs product locations from an OLE DB query into the inventory service, matching source and
 * destination by exact DisplayName. Source rows with blank names are dropped. Existing
 * destinations are looked up from a cached full list, and missing locations are created by name
 * only. Matched locations are never updated: modification info stays empty and PersistUpdated
 * throws. On delete, a location that is still in use is first detached from every product that
 * references it, and the delete is then retried.
 */
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Paging.Util;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;

namespace Qualara.SyncTool.Actions.ProductLocationsImportAction;

public class ProductLocationsImport : BaseEntityImportV2<ProductLocation, ProductLocation, BaseModificationInfo, BaseOleDbImportOptions>
{
    private readonly IProductLocationApiServiceClient _productLocationApiServiceClient;
    private readonly IProductApiServiceClient _productApiServiceClient;
    protected readonly ProductLocationsService _productLocationsService;

    /// <summary>
    /// Holds every destination location keyed by DisplayName. It is null until the first
    /// GetDestinationList call and is never refreshed afterwards, so locations created by
    /// PersistNew do not appear in it.
    /// </summary>
    private Dictionary<string, ProductLocation>? _productLocations;

    public ProductLocationsImport(ModelController modelController, BaseOleDbImportOptions importOptions) : base(modelController, importOptions)
    {
        _productLocationApiServiceClient = AppContainer.Resolve<IProductLocationApiServiceClient>();
        _productApiServiceClient = AppContainer.Resolve<IProductApiServiceClient>();
        _productLocationsService = AppContainer.Resolve<ProductLocationsService>();
    }

    protected override OperationResult PersistUpdated(BaseModificationInfo modificationInfo, ProductLocation source, ProductLocation destination)
    {
        throw new NotSupportedException();
    }

    protected override OperationResult Delete(ProductLocation locationToBeDeleted)
    {
        OperationResult operationResult = new OperationResult();
        Response<DeleteResultCode> response = _productLocationApiServiceClient.DeleteProductLocation(new DeleteProductLocationCommand
        {
            ProductLocationId = locationToBeDeleted.Id
        });
        // Result codes other than Success and EntityInUse skip to the final check below, which
        // reports them as a validation error.
        switch (response.UnwrapValue())
        {
            case DeleteResultCode.Success:
                return operationResult;
            case DeleteResultCode.EntityInUse:
            {
                // Despite its name, this list holds the location's id. It is used as the location
                // filter for the product page query.
                IList<int> productIdAsList = new List<int>()
                {
                    locationToBeDeleted.Id
                };
                // Collects every page of products that reference this location, using the given
                // offset and count. It then loops over those products.
                foreach (ProductPageEntry productPageEntry in EntityByPageRetriever.GetByPages((PageArgs pageArgs) =>
                         {
                             return new GetProductPageRequest()
                             {
                                 LocationIds = Optional.New(productIdAsList),
                                 Offset = pageArgs.Offset,
                                 Count = pageArgs.Count
                             };
                         }, (GetProductPageRequest r) =>
                         {
                             return _productApiServiceClient.GetProductPage(r).UnwrapValue();
                         }))
                {
                    List<IModelUpdateContract<ProductUpdateModel>> modelUpdates = new List<IModelUpdateContract<ProductUpdateModel>>() {
                        new RemoveProductLocationFromProductModelUpdate()
                        {
                            ProductLocationId = locationToBeDeleted.Id,
                        }
                    };
                    // A delete retry follows only a successful product update. Each retry
                    // overwrites response, so the last attempt decides the outcome. For example,
                    // with three referencing products and all updates succeeding, the delete is
                    // attempted three more times and only the third response counts.
                    if (!_productApiServiceClient.UpdateProduct(new UpdateProductCommand()
                        {
                           EntityId = productPageEntry.Product.Id,
                           ModelUpdates = modelUpdates,
                        }).IsFailed)
                    {
                        response = _productLocationApiServiceClient.DeleteProductLocation(new DeleteProductLocationCommand
                        {
                            ProductLocationId = locationToBeDeleted.Id
                        });
                    }
                }
                break;
            }
        }

        // Reaches this point only after the EntityInUse path or an unhandled result code, since
        // Success returns earlier.
        var result = response.UnwrapValue();
        // Add the error
        if (!response.IsFailed && result == DeleteResultCode.Success)
        {
            return operationResult;
        }
        else
        {
            // Passes the service error through when the call failed. When the call succeeded but
            // returned a non-success code, it adds a generic validation error instead.
            operationResult.Add(response.IsFailed ? response.Error : new Error(ErrorCode.Validation, "Could not delete product location", ""));
            return operationResult;
        }
    }

    protected override IList<ProductLocation> GetDestinationList(HashSet<string> identifiersToFetch)
    {
        if (_productLocations == null)
        {
            // On the first call, loads all locations and groups them by display name. The first
            // location of each duplicate name is kept.
            _productLocations = _productLocationsService.GetAllLocations().GroupBy(GetDestinationIdentifier).ToDictionary(it => it.Key, it => it.First());
        }
        // Looks up each requested name and drops the ones that are missing. OfType removes the
        // null defaults. For example, requesting {"A","B"} when only A exists returns [A].
        return identifiersToFetch.Select(it => _productLocations.GetValueOrDefault(it)).OfType<ProductLocation>().ToList();
    }

    protected override string GetDestinationIdentifier(ProductLocation dest)
    {
        // Source and destination both use DisplayName as their identifier. Matching is therefore
        // by exact, case-sensitive name under the default string comparer.
        return dest.DisplayName;
    }

    protected override string GetSourceIdentifier(ProductLocation src)
    {
        return src.DisplayName;
    }

    protected override void GetModificationInfo(ProductLocation source, ProductLocation destination, BaseModificationInfo baseModificationInfo)
    {
    }

    /// <summary>
    /// Creates each location with only its display name and no model updates. It returns one
    /// OperationResult per location, keyed by DisplayName. A result stays empty on success and
    /// holds the service error when creation failed and an error was supplied.
    /// </summary>
    protected override Dictionary<string, OperationResult> PersistNew(IList<ProductLocation> source)
    {
        Dictionary<string, OperationResult> result = new Dictionary<string, OperationResult>();
        foreach (var pLocation in source)
        {
            OperationResult operationResult = new OperationResult();
            result.Add(pLocation.DisplayName, operationResult);
            List<IModelUpdateContract<ProductLocation>> modelUpdates = new List<IModelUpdateContract<ProductLocation>>();
            var locationCreationResponse = _productLocationApiServiceClient.CreateProductLocation(new CreateProductLocationCommand
            {
                DisplayName = pLocation.DisplayName,
                ModelUpdates = modelUpdates
            });
            if (locationCreationResponse.IsFailed)
            {
                var error = locationCreationResponse.ErrorOrValue.Error;
                if (error != null)
                {
                    operationResult.Add(error);
                }
            }
        }

        return result;
    }

    protected override Dictionary<string, ProductLocation> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource)
    {
        moreRows = false;
        var records = _oleDbDataRetriever.Process<ProductLocation>((reader, productLocation) =>
        {
            // A null column becomes an empty string, so the whitespace test below rejects null,
            // empty and blank names alike. The lambda returns false for those rows.
            productLocation.DisplayName = reader.GetStringOrNull("DisplayName") ?? "";
            return !String.IsNullOrWhiteSpace(productLocation.DisplayName);
        }, out moreRows);

        // Duplicates are removed before the dictionary is built by name. RemoveDuplicates also
        // receives the set of identifiers seen in the source.
        return RemoveDuplicates(records, allIdentifiersInSource).ToDictionary(GetSourceIdentifier, src => src);
    }
}
