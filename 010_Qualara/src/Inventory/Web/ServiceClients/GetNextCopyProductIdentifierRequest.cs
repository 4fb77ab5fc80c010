/*
 * Requests the next copy product identifier for the required ProductId.
 */
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetNextCopyProductIdentifierRequest : IRequest
    {
        public required int ProductId { get; set; }
    }
}
