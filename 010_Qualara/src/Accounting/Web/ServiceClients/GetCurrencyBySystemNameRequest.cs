/*
 * Looks up one currency by its required system name string.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetCurrencyBySystemNameRequest : IRequest
    {
        public required string SystemName { get; set; }
    }
}
