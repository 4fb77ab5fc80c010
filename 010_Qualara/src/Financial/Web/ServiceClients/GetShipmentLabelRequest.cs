/*
 * Request for one shipment label, selected by the required Id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetShipmentLabelRequest : IRequest, IPolymorphicModel
    {
        public required int Id { get; set; }
    }
}
