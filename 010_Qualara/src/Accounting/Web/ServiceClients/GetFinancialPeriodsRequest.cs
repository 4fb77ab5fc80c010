/*
 * Request with two Optional id lists, Ids and IdsToExclude; the class does not check whether the
 * two lists overlap.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetFinancialPeriodsRequest : IRequest
    {
        public Optional<IList<int>> Ids { get; set; }
        public Optional<IList<int>> IdsToExclude { get; set; }
    }
}
