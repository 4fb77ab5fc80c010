/*
 * Fetches one non-stock entry by its required Id.
 */
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetNonStockEntryRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
