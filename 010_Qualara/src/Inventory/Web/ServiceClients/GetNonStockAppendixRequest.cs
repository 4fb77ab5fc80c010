/*
 * Fetches one non-stock appendix by its required Id.
 */
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetNonStockAppendixRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
