/*
 * Groups start commands for a customer import and a take-over with the queries that follow them:
 * status reads, a page of import requisitions, and lists of imported customer and requisition
 * subscriptions. It also adds a command that deletes emptied plans. The async interface extends
 * the sync one, adding a Task-based twin with the same argument for every method.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Financial.Web.ServiceClients;

public interface IBillwerkImportApiServiceClient
{
    /// <summary>
    /// The customers-import status and the take-over status below return the same type; only the
    /// request type tells the two apart.
    /// </summary>
    [MustUseReturnValue]
    Response<BillwerkImportRequisitionsStatus> GetBillwerkCustomersImportStatus(GetBillwerkCustomersImportStatusRequest request);

    /// <summary>
    /// Subscription lists come back as IReadOnlyList, so callers cannot add to or remove from the
    /// returned collection through this type.
    /// </summary>
    [MustUseReturnValue]
    Response<IReadOnlyList<CustomerSubscription>> GetBillwerkImportedCustomerSubscriptions(GetBillwerkImportedCustomerSubscriptionsRequest request);

    [MustUseReturnValue]
    Response<IReadOnlyList<ImportBillwerkCustomerRequisitionSubscription>> GetBillwerkImportedRequisitionSubscriptions(GetBillwerkImportedRequisitionSubscriptionsRequest request);

    [MustUseReturnValue]
    Response<BillwerkImportRequisitionsPage> GetBillwerkImportRequisitionsPage(GetBillwerkImportRequisitionsPageRequest request);

    [MustUseReturnValue]
    Response<BillwerkImportRequisitionsStatus> GetBillwerkTakeOverStatus(GetBillwerkTakeOverStatusRequest request);

    /// <summary>
    /// Each start command returns its own result type rather than Unit, so the outcome of starting
    /// is read from the payload.
    /// </summary>
    [MustUseReturnValue]
    Response<StartBillwerkCustomersImportResult> StartBillwerkCustomersImport(StartBillwerkCustomersImportCommand command);

    [MustUseReturnValue]
    Response<StartBillwerkTakeOverResult> StartBillwerkTakeOver(StartBillwerkTakeOverCommand command);

    /// <summary>
    /// DeleteEmptiedBillwerkPlans takes a command and returns a dedicated result type, like the two
    /// start commands above.
    /// </summary>
    [MustUseReturnValue]
    Response<DeleteEmptiedBillwerkPlansResult> DeleteEmptiedBillwerkPlans(DeleteEmptiedBillwerkPlansCommand command);
}

public interface IBillwerkImportApiServiceAsyncClient : IBillwerkImportApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<BillwerkImportRequisitionsStatus>> GetBillwerkCustomersImportStatusAsync(GetBillwerkCustomersImportStatusRequest request);

    [MustUseReturnValue]
    Task<Response<IReadOnlyList<CustomerSubscription>>> GetBillwerkImportedCustomerSubscriptionsAsync(GetBillwerkImportedCustomerSubscriptionsRequest request);

    [MustUseReturnValue]
    Task<Response<IReadOnlyList<ImportBillwerkCustomerRequisitionSubscription>>> GetBillwerkImportedRequisitionSubscriptionsAsync(GetBillwerkImportedRequisitionSubscriptionsRequest request);

    [MustUseReturnValue]
    Task<Response<BillwerkImportRequisitionsPage>> GetBillwerkImportRequisitionsPageAsync(GetBillwerkImportRequisitionsPageRequest request);

    [MustUseReturnValue]
    Task<Response<BillwerkImportRequisitionsStatus>> GetBillwerkTakeOverStatusAsync(GetBillwerkTakeOverStatusRequest request);

    [MustUseReturnValue]
    Task<Response<StartBillwerkCustomersImportResult>> StartBillwerkCustomersImportAsync(StartBillwerkCustomersImportCommand command);

    [MustUseReturnValue]
    Task<Response<StartBillwerkTakeOverResult>> StartBillwerkTakeOverAsync(StartBillwerkTakeOverCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteEmptiedBillwerkPlansResult>> DeleteEmptiedBillwerkPlansAsync(DeleteEmptiedBillwerkPlansCommand command);
}
