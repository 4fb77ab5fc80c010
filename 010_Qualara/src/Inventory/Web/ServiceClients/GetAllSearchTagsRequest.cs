/*
 * Search tags request with an optional shadow flag and an optional search tag type id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetAllSearchTagsRequest : IRequest
{
    public Optional<bool> InShadow { get; set; }

    public Optional<int> SearchTagTypeId { get; set; }
}
