/*
 * Holds the required Id of the single product location to fetch.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductLocationRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
