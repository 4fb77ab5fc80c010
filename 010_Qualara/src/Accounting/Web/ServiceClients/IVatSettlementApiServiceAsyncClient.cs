/*
 * Declares the awaitable VAT settlement client, which inherits IVatSettlementApiServiceClient, so
 * implementations provide both call styles. Its seven Task members mirror the blocking ones. They
 * comprise three GetResult reads (settlement, calendar, data with details), a paged read, and
 * three commands that perform a settlement, refresh its status and start a status update.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IVatSettlementApiServiceAsyncClient : IVatSettlementApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<GetResult<VatSettlement>>> GetVatSettlementAsync(GetVatSettlementRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<VatSettlementCalendar>>> GetVatSettlementCalendarAsync(GetVatSettlementCalendarRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<VatSettlementDataWithDetails>>> GetVatSettlementDataAsync(GetVatSettlementDataRequest request);

        [MustUseReturnValue]
        Task<Response<VatSettlementPagedResult>> GetVatSettlementPageAsync(GetVatSettlementPageRequest request);

        [MustUseReturnValue]
        Task<Response<PerformVatSettlementResult>> PerformVatSettlementAsync(PerformVatSettlementCommand command);

        [MustUseReturnValue]
        Task<Response<RefreshVatSettlementStatusResult>> RefreshVatSettlementStatusAsync(RefreshVatSettlementStatusCommand command);

        /// <summary>
        /// Starting the status update returns only Response&lt;Unit&gt;, whereas the single refresh
        /// returns a result object.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Unit>> StartUpdateVatSettlementsStatusAsync(StartUpdateVatSettlementsStatusCommand command);
    }
}
