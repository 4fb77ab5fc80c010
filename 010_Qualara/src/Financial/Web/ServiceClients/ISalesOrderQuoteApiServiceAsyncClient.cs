/*
 * Adds Task-returning counterparts to the synchronous quote client it extends. These cover
 * copying, creating, discarding, updating and moving quotes back to draft; reading quotes singly,
 * by ids, by page or as revisions; and preparing, queuing or sending quote reports by email.
 * Because the interface inherits ISalesOrderQuoteApiServiceClient, any implementation must supply
 * both the blocking and the awaitable form of every operation. Each Async member keeps its
 * namesake's argument and Response payload type.
 */
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;


namespace Qualara.Financial.Web.ServiceClients;

public interface ISalesOrderQuoteApiServiceAsyncClient : ISalesOrderQuoteApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CopySalesOrderQuoteResult>> CopySalesOrderQuoteAsync(CopySalesOrderQuoteCommand command);

    [MustUseReturnValue]
    Task<Response<CreateSalesOrderQuoteResult>> CreateSalesOrderQuoteAsync(CreateSalesOrderQuoteCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> DiscardSalesOrderQuoteAsync(DiscardSalesOrderQuoteCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<SalesOrderQuote>>> GetSalesOrderQuoteAsync(GetSalesOrderQuoteRequest request);

    [MustUseReturnValue]
    Task<Response<FinancialReportEmailForm>> GetSalesOrderQuoteReportEmailFormAsync(
        GetSalesOrderQuoteReportEmailFormRequest request);

    [MustUseReturnValue]
    Task<Response<ReportEmailForms>> GetSalesOrderQuoteReportEmailFormsAsync(
        GetSalesOrderQuoteReportEmailFormsRequest request);

    [MustUseReturnValue]
    Task<Response<GetListResult<SalesOrderQuote>>> GetSalesOrderQuoteRevisionsAsync(
        GetSalesOrderQuoteRevisionsRequest request);

    /// <summary>
    /// Results are a list of KeyedResult entries with int keys rather than bare quotes, so each
    /// entry carries its own key alongside the quote.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<int, SalesOrderQuote>>>> GetSalesOrderQuotesByIdsAsync(
        GetSalesOrderQuotesByIdsRequest request);

    [MustUseReturnValue]
    Task<Response<GetSalesOrderQuotesPageResult>> GetSalesOrderQuotesPageAsync(
        GetSalesOrderQuotesPageRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> MoveSalesOrderQuoteToDraftAsync(MoveSalesOrderQuoteToDraftCommand command);

    /// <summary>
    /// Queuing and sending are separate operations with different result types,
    /// QueueEmailWithReportResult here and SendEmailResult below.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<QueueEmailWithReportResult>> QueueSalesOrderQuoteReportByEmailAsync(
        QueueSalesOrderQuoteReportByEmailCommand command);

    [MustUseReturnValue]
    Task<Response<SendEmailResult>> SendSalesOrderQuoteReportByEmailAsync(
        SendSalesOrderQuoteReportByEmailCommand command);

    [MustUseReturnValue]
    Task<Response<UpdateSalesOrderQuoteResult>> UpdateSalesOrderQuoteAsync(UpdateSalesOrderQuoteCommand command);
}
