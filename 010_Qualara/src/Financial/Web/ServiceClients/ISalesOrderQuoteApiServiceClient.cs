/*
 * Declares the blocking operations of the sales order quote client. These are lifecycle commands
 * (copy, create, discard, move to draft, update), reads of one quote, several by id, a page or its
 * revisions, and report email steps from fetching the form to queuing or sending the report. Each
 * command or request travels as a single object, and results come back inside Response, with Unit
 * where no payload is returned.
 */
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;


namespace Qualara.Financial.Web.ServiceClients;

public interface ISalesOrderQuoteApiServiceClient
{
    [MustUseReturnValue]
    Response<CopySalesOrderQuoteResult> CopySalesOrderQuote(CopySalesOrderQuoteCommand command);

    [MustUseReturnValue]
    Response<CreateSalesOrderQuoteResult> CreateSalesOrderQuote(CreateSalesOrderQuoteCommand command);

    [MustUseReturnValue]
    Response<Unit> DiscardSalesOrderQuote(DiscardSalesOrderQuoteCommand command);

    /// <summary>
    /// A single quote is wrapped in GetResult, whereas revisions use GetListResult, so the two
    /// reads need different unwrapping by the caller.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<SalesOrderQuote>> GetSalesOrderQuote(GetSalesOrderQuoteRequest request);

    [MustUseReturnValue]
    Response<FinancialReportEmailForm> GetSalesOrderQuoteReportEmailForm(
        GetSalesOrderQuoteReportEmailFormRequest request);

    [MustUseReturnValue]
    Response<ReportEmailForms> GetSalesOrderQuoteReportEmailForms(GetSalesOrderQuoteReportEmailFormsRequest request);

    [MustUseReturnValue]
    Response<GetListResult<SalesOrderQuote>> GetSalesOrderQuoteRevisions(GetSalesOrderQuoteRevisionsRequest request);

    [MustUseReturnValue]
    Response<IList<KeyedResult<int, SalesOrderQuote>>> GetSalesOrderQuotesByIds(
        GetSalesOrderQuotesByIdsRequest request);

    [MustUseReturnValue]
    Response<GetSalesOrderQuotesPageResult> GetSalesOrderQuotesPage(GetSalesOrderQuotesPageRequest request);

    [MustUseReturnValue]
    Response<Unit> MoveSalesOrderQuoteToDraft(MoveSalesOrderQuoteToDraftCommand command);

    [MustUseReturnValue]
    Response<QueueEmailWithReportResult> QueueSalesOrderQuoteReportByEmail(
        QueueSalesOrderQuoteReportByEmailCommand command);

    [MustUseReturnValue]
    Response<SendEmailResult> SendSalesOrderQuoteReportByEmail(SendSalesOrderQuoteReportByEmailCommand command);

    [MustUseReturnValue]
    Response<UpdateSalesOrderQuoteResult> UpdateSalesOrderQuote(UpdateSalesOrderQuoteCommand command);
}
