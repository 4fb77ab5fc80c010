/*
 * Declares three blocking queries for actor financial data: an amount, a summary page and an
 * unsettled-infos page. Each takes its own request type and returns a dedicated result inside a
 * Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IActorFinancialSummaryApiServiceClient
{
	[MustUseReturnValue]
	Response<GetActorAmountResult> GetActorAmount(GetActorAmountRequest request);

	[MustUseReturnValue]
	Response<GetActorFinancialSummaryPageResult> GetActorFinancialSummaryPage(GetActorFinancialSummaryPageRequest request);

	[MustUseReturnValue]
	Response<GetActorUnsettledInfosPageResult> GetActorUnsettledInfosPage(GetActorUnsettledInfosPageRequest request);
}
