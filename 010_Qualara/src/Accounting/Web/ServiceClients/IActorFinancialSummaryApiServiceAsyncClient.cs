/*
 * Adds awaitable versions of the three actor financial summary queries to the synchronous
 * interface it extends, so an implementation must supply both forms. Each async method reuses its
 * synchronous request type and result type.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IActorFinancialSummaryApiServiceAsyncClient : IActorFinancialSummaryApiServiceClient
{
	[MustUseReturnValue]
	Task<Response<GetActorAmountResult>> GetActorAmountAsync(GetActorAmountRequest request);

	[MustUseReturnValue]
	Task<Response<GetActorFinancialSummaryPageResult>> GetActorFinancialSummaryPageAsync(GetActorFinancialSummaryPageRequest request);

	[MustUseReturnValue]
	Task<Response<GetActorUnsettledInfosPageResult>> GetActorUnsettledInfosPageAsync(GetActorUnsettledInfosPageRequest request);
}
