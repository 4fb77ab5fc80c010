/*
 * Asks for the generated receipt of one outgoing expense, with a required LevelId from the
 * application builder service clients.
 */
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetGeneratedOutgoingExpenseReceiptRequest : IRequest
    {
        public required LevelId LevelId { get; set; }

        public required int OutgoingExpenseId { get; set; }
    }
}
