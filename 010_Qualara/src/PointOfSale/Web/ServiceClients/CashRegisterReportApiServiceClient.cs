/*
 * Declares sync and async client contracts for cash register reports: fetching one report,
 * generating an X report and reading a page of reports. The async interface inherits the sync one,
 * so an async implementation supplies both forms of each call. Each result is wrapped in
 * Response<T> and marked MustUseReturnValue.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public interface ICashRegisterReportApiServiceClient
    {
        [MustUseReturnValue]
        Response<GetResult<CashRegisterReport>> GetCashRegisterReport(GetCashRegisterReportRequest request);

        [MustUseReturnValue]
        Response<GenerateXReportResult> GenerateXReport(GenerateXReportCommand command);

        [MustUseReturnValue]
        Response<CashRegisterReportPagedResult> GetCashRegisterReportPage(GetCashRegisterReportPageRequest request);
    }

    public interface ICashRegisterReportApiServiceAsyncClient : ICashRegisterReportApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<GetResult<CashRegisterReport>>> GetCashRegisterReportAsync(GetCashRegisterReportRequest request);

        [MustUseReturnValue]
        Task<Response<GenerateXReportResult>> GenerateXReportAsync(GenerateXReportCommand command);

        [MustUseReturnValue]
        Task<Response<CashRegisterReportPagedResult>> GetCashRegisterReportPageAsync(GetCashRegisterReportPageRequest request);
    }
}
