/*
 * Defines the synchronous exchange rate client. Commands handle create, update and delete, and
 * requests handle lookups, paging, audit pages and an existence check. Every result comes inside a
 * Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IExchangeRateApiServiceClient
{
    [MustUseReturnValue]
    Response<int> CreateExchangeRate( CreateExchangeRateCommand command );

    [MustUseReturnValue]
    Response<Unit> DeleteExchangeRate( DeleteExchangeRateCommand command );

    [MustUseReturnValue]
    Response<GetResult<ExchangeRate>> GetExchangeRate( GetExchangeRateRequest request );

    /// <summary>
    /// Audit log pages use GetAuditLogPageResult from the shared Audit namespace rather than a
    /// result type specific to exchange rates.
    /// </summary>
    [MustUseReturnValue]
    Response<GetAuditLogPageResult> GetExchangeRateAuditLogsPage( GetExchangeRateAuditLogsPageRequest request );

    [MustUseReturnValue]
    Response<ExchangeRatePagedResult> GetExchangeRatePage( GetExchangeRatePageRequest request );

    [MustUseReturnValue]
    Response<bool> IsExchangeRateExists( IsExchangeRateExistsRequest request );

    [MustUseReturnValue]
    Response<Unit> UpdateExchangeRate( UpdateExchangeRateCommand command );
}
