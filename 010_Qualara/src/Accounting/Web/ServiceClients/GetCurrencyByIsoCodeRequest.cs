/*
 * Looks up one currency by its required ISO code string.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetCurrencyByIsoCodeRequest : IRequest
    {
        public required string IsoCode { get; set; }
    }
}
