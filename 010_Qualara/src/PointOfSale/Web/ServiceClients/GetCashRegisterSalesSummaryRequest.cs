/*
 * Asks for a sales summary of one cash register up to the required ToDate; FromDate is not
 * required and may be omitted.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetCashRegisterSalesSummaryRequest : IRequest
    {
        public required int CashRegisterId { get; set; }

        public Optional<System.DateTimeOffset> FromDate { get; set; }

        public required System.DateTimeOffset ToDate { get; set; }
    }
}
