/*
 * Asks for the generated lend-out sheet of one sale, with a required LevelId.
 */
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetGeneratedSaleLendOutSheetRequest : IRequest
    {
        public required LevelId LevelId { get; set; }

        public required int SaleId { get; set; }
    }
}
