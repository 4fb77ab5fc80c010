/*
 * Request for balance report layouts that carries no fields.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetAllBalanceReportLayoutsRequest : IRequest
    {
    }
}
