/*
 * Request with a required list of ids; nothing here forbids an empty or duplicated list.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetImportAccountingDraftMatchesRequest : IRequest
    {
        public required IList<int> Ids { get; set; }
    }
}
