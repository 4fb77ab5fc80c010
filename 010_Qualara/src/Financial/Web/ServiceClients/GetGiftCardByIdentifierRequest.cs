/*
 * Request holding one required integer NumericIdentifier, which must be set at construction.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetGiftCardByIdentifierRequest : IRequest
    {
        public required int NumericIdentifier { get; set; }
    }
}
