/*
 * Search tag type request with an optional organizational unit filter and a brand filter using
 * BoolFilterOptions.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetAllSearchTagTypesRequest : IRequest
{
    public Optional<int> FilterByOrganizationalUnitId { get; set; }

    public Optional<BoolFilterOptions> IsBrand { get; set; }
}
