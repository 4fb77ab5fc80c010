/*
 * Adds awaitable forms of the two actor accounting data runs, booked balance and latest financial
 * date, to the synchronous interface it extends. Each takes the same command as its blocking form
 * and yields Response<Unit> inside a Task.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IActorAccountingDataApiServiceAsyncClient : IActorAccountingDataApiServiceClient
{
	[MustUseReturnValue]
	Task<Response<Unit>> RunUpdatingActorBookedBalanceAsync(RunUpdatingActorBookedBalanceCommand command);

	[MustUseReturnValue]
	Task<Response<Unit>> RunUpdatingActorLatestFinancialDateAsync(RunUpdatingActorLatestFinancialDateCommand command);
}
