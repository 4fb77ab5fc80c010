/*
 * Holds the required Id of the product instance whose statistics are requested.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstanceStatisticsRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
