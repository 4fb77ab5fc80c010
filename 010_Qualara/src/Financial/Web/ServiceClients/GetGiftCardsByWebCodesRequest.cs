/*
 * Request that carries a required List of web code strings, which must be set at construction.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetGiftCardsByWebCodesRequest : IRequest
    {
        public required List<string> WebCodes { get; set; }
    }
}
