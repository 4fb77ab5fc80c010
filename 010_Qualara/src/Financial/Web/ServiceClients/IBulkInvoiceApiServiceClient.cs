/*
 * Declares the bulk invoicing contract, whose methods fall into three groups by signature.
 * Commands start work: BookAndSendInvoices, BulkInvoiceSalesOrders and RebookInvoices. Requests
 * check and read requisitions and their states keyed by int. Other requests read candidates,
 * estimates, booking state, requisition pages, rebook summaries and failures. Every member carries
 * an explicit public modifier, which in an interface means the same as leaving it off. The async
 * interface extends the sync one, so an async implementation must supply all twelve sync methods
 * as well as their twelve Task-returning twins.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.Financial.Web.ServiceClients;

public interface IBulkInvoiceApiServiceClient
{
    /// <summary>
    /// Book-and-send returns a BookAndSendInvoicesResult rather than Unit, so whatever the start
    /// produces is read from that payload.
    /// </summary>
    [MustUseReturnValue]
    public Response<BookAndSendInvoicesResult> BookAndSendInvoices(BookAndSendInvoicesCommand command);

    [MustUseReturnValue]
    public Response<BulkInvoiceSalesOrdersResult> BulkInvoiceSalesOrders(BulkInvoiceSalesOrdersCommand command);

    [MustUseReturnValue]
    public Response<CheckBulkInvoiceSalesOrdersRequisitionsResult> CheckBulkInvoiceSalesOrdersRequisitions(CheckBulkInvoiceSalesOrdersRequisitionsRequest request);

    /// <summary>
    /// KeyedResult&lt;int, ...&gt; ties each returned requisition to an int key.
    /// </summary>
    [MustUseReturnValue]
    public Response<IList<KeyedResult<int, BulkInvoiceSalesOrdersRequisition>>> GetBulkInvoiceSalesOrdersRequisitions(
        GetBulkInvoiceSalesOrdersRequisitionsRequest request);

    /// <summary>
    /// States use BackgroundWorkerRequisitionState from the shared work-queue contracts, keyed by
    /// int in the same way as the requisitions above.
    /// </summary>
    [MustUseReturnValue]
    public Response<IList<KeyedResult<int, BackgroundWorkerRequisitionState>>> GetBulkInvoiceSalesOrdersRequisitionsStates(
        GetBulkInvoiceSalesOrdersRequisitionsStatesRequest request);

    [MustUseReturnValue]
    public Response<BulkInvoicingCandidates> GetBulkInvoicingCandidates(GetBulkInvoicingCandidatesRequest request);

    [MustUseReturnValue]
    public Response<BulkInvoiceBookingEstimate> GetInvoicesBookingEstimate(GetInvoicesBookingEstimateRequest request);

    /// <summary>
    /// Booking requisitions are fetched a page at a time through BookAndSendInvoiceRequisitionPage,
    /// unlike the sales-order requisitions, which return an IList.
    /// </summary>
    [MustUseReturnValue]
    public Response<BookAndSendInvoiceRequisitionPage> GetInvoicesBookingRequisitionsPage(GetInvoicesBookingRequisitionsPageRequest request);

    [MustUseReturnValue]
    public Response<InvoicesBookingState> GetInvoicesBookingState(GetInvoicesBookingStateRequest request);

    /// <summary>
    /// Failures come as a GetListResult, while the summary below is a single BulkRebookSummary
    /// object.
    /// </summary>
    [MustUseReturnValue]
    public Response<GetListResult<BulkRebookFailure>> GetRebookInvoicesFailures(GetRebookInvoicesFailuresRequest request);

    [MustUseReturnValue]
    public Response<BulkRebookSummary> GetRebookInvoicesSummary(GetRebookInvoicesSummaryRequest request);

    [MustUseReturnValue]
    public Response<RebookInvoicesResult> RebookInvoices(RebookInvoicesCommand command);
}

/// <summary>
/// Each async member mirrors the sync member whose name lacks the Async suffix, with the same
/// parameter and the same result wrapped in a Task.
/// </summary>
public interface IBulkInvoiceApiServiceAsyncClient : IBulkInvoiceApiServiceClient
{
    [MustUseReturnValue]
    public Task<Response<BookAndSendInvoicesResult>> BookAndSendInvoicesAsync(BookAndSendInvoicesCommand command);
    [MustUseReturnValue]
    public Task<Response<BulkInvoiceSalesOrdersResult>> BulkInvoiceSalesOrdersAsync(BulkInvoiceSalesOrdersCommand command);
    [MustUseReturnValue]
    public Task<Response<CheckBulkInvoiceSalesOrdersRequisitionsResult>> CheckBulkInvoiceSalesOrdersRequisitionsAsync(CheckBulkInvoiceSalesOrdersRequisitionsRequest request);
    [MustUseReturnValue]
    public Task<Response<IList<KeyedResult<int, BulkInvoiceSalesOrdersRequisition>>>> GetBulkInvoiceSalesOrdersRequisitionsAsync(GetBulkInvoiceSalesOrdersRequisitionsRequest request);
    [MustUseReturnValue]
    public Task<Response<IList<KeyedResult<int, BackgroundWorkerRequisitionState>>>> GetBulkInvoiceSalesOrdersRequisitionsStatesAsync(GetBulkInvoiceSalesOrdersRequisitionsStatesRequest request);
    [MustUseReturnValue]
    public Task<Response<BulkInvoicingCandidates>> GetBulkInvoicingCandidatesAsync(GetBulkInvoicingCandidatesRequest request);
    [MustUseReturnValue]
    public Task<Response<BulkInvoiceBookingEstimate>> GetInvoicesBookingEstimateAsync(GetInvoicesBookingEstimateRequest request);
    [MustUseReturnValue]
    public Task<Response<BookAndSendInvoiceRequisitionPage>> GetInvoicesBookingRequisitionsPageAsync(GetInvoicesBookingRequisitionsPageRequest request);
    [MustUseReturnValue]
    public Task<Response<InvoicesBookingState>> GetInvoicesBookingStateAsync(GetInvoicesBookingStateRequest request);
    [MustUseReturnValue]
    public Task<Response<GetListResult<BulkRebookFailure>>> GetRebookInvoicesFailuresAsync(GetRebookInvoicesFailuresRequest request);
    [MustUseReturnValue]
    public Task<Response<BulkRebookSummary>> GetRebookInvoicesSummaryAsync(GetRebookInvoicesSummaryRequest request);
    [MustUseReturnValue]
    public Task<Response<RebookInvoicesResult>> RebookInvoicesAsync(RebookInvoicesCommand command);
}
