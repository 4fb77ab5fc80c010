/*
 * Request for product instance cost records tied to a source, given as a required type and
 * identifier string pair.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstanceCostRecordsBySourceRequest: IRequest
    {
        public required string SourceIdentifier { get; set; }
        public required string SourceType { get; set; }
    }
}
