/*
 * Declares one blocking query whose answer is an EntityUsage keyed by
 * FinancialAccountingDraftUsageKind, wrapped in GetResult and then in Response.
 */
using System.Net.Http;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Newtonsoft.Json;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial interface IFinancialAccountingDraftUsageApiServiceClient
    {
		[MustUseReturnValue]
        Response<GetResult<EntityUsage<FinancialAccountingDraftUsageKind>>> GetAccountingDraftUsageInFinancial(GetAccountingDraftUsageInFinancialRequest request);
    }
}
