/*
 * Stock number series request, optionally narrowed to one metadata record id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetAllStockNumberSeriesRequest : IRequest
{
    public Optional<int> MetadataRecordId { get; set; }
}
