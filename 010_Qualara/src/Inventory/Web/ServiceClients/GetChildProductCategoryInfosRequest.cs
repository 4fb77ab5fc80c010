/*
 * Child category infos request for one required parent category id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetChildProductCategoryInfosRequest : IRequest
{
    public required int ParentCategoryId { get; set; }
}
