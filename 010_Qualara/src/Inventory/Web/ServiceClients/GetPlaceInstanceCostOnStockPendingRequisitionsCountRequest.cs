/*
 * Declares no members, so the request carries no parameters at all.
 */
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetPlaceInstanceCostOnStockPendingRequisitionsCountRequest : IRequest
    {
    }
}
