/*
 * Adds an awaitable counterpart of the SafT info query to the synchronous interface it extends,
 * using the same request type and returning the same List inside a Task.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IAccountingSafTApiServiceAsyncClient : IAccountingSafTApiServiceClient
{
	[MustUseReturnValue]
	Task<Response<List<FinancialAccountSafTInfo>>> GetFinancialAccountSafTInfosAsync(GetFinancialAccountSafTInfosRequest request);
}
