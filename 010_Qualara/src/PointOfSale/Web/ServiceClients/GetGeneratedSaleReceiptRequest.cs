/*
 * Asks for the generated receipt of one sale, with a required LevelId and a required GeneratedAt
 * date-time.
 */
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetGeneratedSaleReceiptRequest : IRequest
    {
        public required System.DateTimeOffset GeneratedAt{ get; set; }

        public required LevelId LevelId { get; set; }

        public required int SaleId { get; set; }
    }
}
