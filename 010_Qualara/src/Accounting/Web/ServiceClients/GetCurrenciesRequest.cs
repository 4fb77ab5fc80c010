/*
 * Selects currencies through optional include and exclude id lists, and both lists may be left
 * unset.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetCurrenciesRequest : IRequest
    {
        public Optional<IList<int>> Ids { get; set; }
        public Optional<IList<int>> IdsToExclude { get; set; }
    }
}
