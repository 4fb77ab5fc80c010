/*
 * Asks how an accounting draft is used in the point of sale, keyed by draft Id and identifier,
 * both required.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetAccountingDraftUsageInPosRequest : IRequest
    {
        public required int DraftId { get; set; }

        public required string Identifier { get; set; }
    }
}
