using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Candidate instances for one product at one stock location, optionally narrowed to a variant.
    /// </summary>
    public class GetProductInstancesCandidatesInfoRequest : IRequest
    {
        /// <summary> Organizational unit which parent locations product instances will be included </summary>
        /// <remarks> The instances from the parent locations of this organizational unit will be included into the actual stock organizational units </remarks>
        [SwaggerOptional()]
        public Optional<int> OrganizationalUnitId { get; set; }

        /// <summary>
        /// Product whose instances are candidates; VariantId, when set, narrows the choice further.
        /// </summary>
        public required int ProductId { get; set; }

        public required int StockLocationId { get; set; }

        public Optional<int> VariantId { get; set; }
    }
}
