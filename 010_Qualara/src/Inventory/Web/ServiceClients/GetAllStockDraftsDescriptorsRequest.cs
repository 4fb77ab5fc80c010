/*
 * Request with no members; the type alone identifies the stock drafts descriptors query.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetAllStockDraftsDescriptorsRequest : IRequest
{

}
