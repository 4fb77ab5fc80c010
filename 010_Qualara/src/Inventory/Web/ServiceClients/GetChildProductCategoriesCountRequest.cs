/*
 * Child category count request over a required list of parent category ids.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetChildProductCategoriesCountRequest : IRequest
{
    public required IList<int> CategoryIds { get; set; }
}
