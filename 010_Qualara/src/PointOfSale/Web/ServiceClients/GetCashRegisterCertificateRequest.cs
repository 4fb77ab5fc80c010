/*
 * Asks for one cash register certificate by its required Id.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetCashRegisterCertificateRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
