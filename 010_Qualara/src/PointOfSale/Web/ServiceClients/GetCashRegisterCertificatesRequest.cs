/*
 * Asks for cash register certificates; OrganizationalUnitId is not required and can narrow them to
 * one unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetCashRegisterCertificatesRequest : IRequest
    {
        public Optional<int> OrganizationalUnitId { get; set; }
    }
}
