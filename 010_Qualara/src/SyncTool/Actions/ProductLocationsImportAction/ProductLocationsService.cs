/*
 * Reads product locations from the location API page by page and returns them as one list.
 * Locations can be read either all at once or filtered to a single organizational unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Paging.Util;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.ProductLocationsImportAction;

public class ProductLocationsService
{
    private readonly IProductLocationApiServiceClient _productLocationApi;

    public ProductLocationsService(IProductLocationApiServiceClient productLocationApi)
    {
        _productLocationApi = productLocationApi;
    }

    public IList<ProductLocation> GetAllLocations()
    {
        // Requests successive Offset/Count pages and unwraps each page response. The pages are
        // then gathered into one list of every location.
        return EntityByPageRetriever.GetByPages(pageArgs => new GetProductLocationPageRequest { Offset = pageArgs.Offset, Count = pageArgs.Count }, it => _productLocationApi.GetProductLocationPage(it).UnwrapValue());
    }

    public IList<ProductLocation> GetAllLocationsForOrganizationalUnit(int ouId)
    {
        // Same paging as GetAllLocations, but each request is restricted to a single
        // organizational unit id, wrapped as an optional list.
        return EntityByPageRetriever.GetByPages(pageArgs => new GetProductLocationPageRequest { OrganizationalUnitIds = new List<int> { ouId }.ToOptionalIList(), Offset = pageArgs.Offset, Count = pageArgs.Count }, it => _productLocationApi.GetProductLocationPage(it).UnwrapValue());
    }
}
