/*
 * Request with no members; the type alone selects all stock metadata records.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetAllStockMetadataRecordsRequest : IRequest
{
}
