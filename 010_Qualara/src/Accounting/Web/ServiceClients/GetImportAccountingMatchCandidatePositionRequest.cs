/*
 * Request with three required parts: a candidate key, a candidates filter and a sort list. Unlike
 * the candidates page request, SortInfo here has no constructor default and must be supplied.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetImportAccountingMatchCandidatePositionRequest : IRequest
    {
        public required ImportAccountingMatchCandidateKey CandidateKey { get; set; }
        public required ImportAccountingMatchCandidatesFilter Filter { get; set; }
        public required IList<ImportAccountingMatchCandidatesSortInfo> SortInfo { get; set; }
    }
}
