/*
 * Declares two blocking calls, one for the booked-balance run and one for the
 * latest-financial-date run. Each takes its own command type and returns Response<Unit>.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IActorAccountingDataApiServiceClient
{
	[MustUseReturnValue]
	Response<Unit> RunUpdatingActorBookedBalance(RunUpdatingActorBookedBalanceCommand command);

	[MustUseReturnValue]
	Response<Unit> RunUpdatingActorLatestFinancialDate(RunUpdatingActorLatestFinancialDateCommand command);
}
