/*
 * Request for the historic records of one product instance by Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstanceHistoricRecordsRequest: IRequest
    {
        public required int Id { get; set; }
    }
}
