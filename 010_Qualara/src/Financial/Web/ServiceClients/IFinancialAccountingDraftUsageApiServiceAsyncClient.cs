/*
 * Adds an awaitable form of the accounting draft usage query on top of
 * IFinancialAccountingDraftUsageApiServiceClient, returning the same wrapped EntityUsage result
 * inside a Task.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial interface IFinancialAccountingDraftUsageApiServiceAsyncClient : IFinancialAccountingDraftUsageApiServiceClient
    {
		[MustUseReturnValue]
        Task<Response<GetResult<EntityUsage<FinancialAccountingDraftUsageKind>>>> GetAccountingDraftUsageInFinancialAsync(GetAccountingDraftUsageInFinancialRequest request);
	}
}
