/*
 * Looks up one card reader operation by its required string identifier.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetCardReaderOperationByIdentifierRequest : IRequest
    {
        public required string Identifier { get; set; }
    }
}
