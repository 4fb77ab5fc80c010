/*
 * Declares the Task-returning client contract for exchange rates on top of the synchronous one,
 * which it inherits. Each call keeps its twin's request or command type and Response payload and
 * only wraps the result in a Task.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IExchangeRateApiServiceAsyncClient : IExchangeRateApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<int>> CreateExchangeRateAsync( CreateExchangeRateCommand command );

    [MustUseReturnValue]
    Task<Response<Unit>> DeleteExchangeRateAsync( DeleteExchangeRateCommand command );

    [MustUseReturnValue]
    Task<Response<GetResult<ExchangeRate>>> GetExchangeRateAsync( GetExchangeRateRequest request );

    [MustUseReturnValue]
    Task<Response<GetAuditLogPageResult>> GetExchangeRateAuditLogsPageAsync(
        GetExchangeRateAuditLogsPageRequest request );

    [MustUseReturnValue]
    Task<Response<ExchangeRatePagedResult>> GetExchangeRatePageAsync( GetExchangeRatePageRequest request );

    [MustUseReturnValue]
    Task<Response<bool>> IsExchangeRateExistsAsync( IsExchangeRateExistsRequest request );

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateExchangeRateAsync( UpdateExchangeRateCommand command );
}
