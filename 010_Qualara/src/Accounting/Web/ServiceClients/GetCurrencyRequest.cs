/*
 * Fetches a single currency by its required Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetCurrencyRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
