/*
 * Blocking VAT settlement contract. Reads take requests and return GetResult or a paged result,
 * while perform, refresh and start-update take commands; all results come inside a Response marked
 * with MustUseReturnValue.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IVatSettlementApiServiceClient
    {
        [MustUseReturnValue]
        Response<GetResult<VatSettlement>> GetVatSettlement(GetVatSettlementRequest request);

        [MustUseReturnValue]
        Response<GetResult<VatSettlementCalendar>> GetVatSettlementCalendar(GetVatSettlementCalendarRequest request);

        [MustUseReturnValue]
        Response<GetResult<VatSettlementDataWithDetails>> GetVatSettlementData(GetVatSettlementDataRequest request);

        /// <summary>
        /// The page read returns VatSettlementPagedResult directly, without the GetResult wrapper
        /// used by the single lookups.
        /// </summary>
        [MustUseReturnValue]
        Response<VatSettlementPagedResult> GetVatSettlementPage(GetVatSettlementPageRequest request);

        /// <summary>
        /// Performing a settlement and refreshing its status each return their own result type.
        /// </summary>
        [MustUseReturnValue]
        Response<PerformVatSettlementResult> PerformVatSettlement(PerformVatSettlementCommand command);

        [MustUseReturnValue]
        Response<RefreshVatSettlementStatusResult> RefreshVatSettlementStatus(RefreshVatSettlementStatusCommand command);

        [MustUseReturnValue]
        Response<Unit> StartUpdateVatSettlementsStatus(StartUpdateVatSettlementsStatusCommand command);
    }
}
