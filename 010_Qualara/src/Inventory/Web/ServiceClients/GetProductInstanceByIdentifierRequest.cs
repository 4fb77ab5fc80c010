/*
 * Request for one product instance by identifier, with a required choice of which properties to
 * load.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstanceByIdentifierRequest: IRequest
    {
        /// <summary>
        /// The null! default never survives, because required makes every object initializer set
        /// Identifier.
        /// </summary>
        public required string Identifier { get; set; } = null!;
        public required ProductInstanceProperties PropertiesToLoad { get; set; }
    }
}
