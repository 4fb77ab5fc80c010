/*
 * Adds an awaitable version of each sales subscription run operation from the synchronous client
 * it extends. Each keeps the same request type and wraps the same Response in a Task. The
 * work-queue namespace is imported because requisition states come back as
 * BackgroundWorkerRequisitionState values.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.Financial.Web.ServiceClients;

public interface IRunSalesSubscriptionApiServiceAsyncClient : IRunSalesSubscriptionApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<IList<CustomerSubscriptionNextRunCandidate>>> GetCustomerSubscriptionsCandidatesToRunAsync(GetCustomerSubscriptionsCandidatesToRunRequest request);

    [MustUseReturnValue]
    Task<Response<RunSalesSubscriptionsRequisitionsPage>> GetRunSalesSubscriptionsRequisitionsPageAsync(
        GetRunSalesSubscriptionsRequisitionsPageRequest request);

    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<int, RunSalesSubscriptionsRequisition>>>> GetRunSubscriptionsRequisitionsAsync(
        GetRunSubscriptionsRequisitionsRequest request);

    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<int, BackgroundWorkerRequisitionState>>>> GetRunSubscriptionsRequisitionsStatesAsync(
        GetRunSubscriptionsRequisitionsStatesRequest request);

    [MustUseReturnValue]
    Task<Response<SubscriptionsCandidatesToRun>> GetSubscriptionsCandidatesToRunAsync(GetSubscriptionsCandidatesToRunRequest request);

    [MustUseReturnValue]
    Task<Response<RunSubscriptionsResult>> RunSubscriptionsAsync(RunSubscriptionsCommand command);
}
