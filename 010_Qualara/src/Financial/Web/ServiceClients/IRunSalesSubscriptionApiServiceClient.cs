/*
 * Declares the synchronous client for running sales subscriptions. It finds candidate
 * subscriptions, starts a run, and reads run requisitions by key, by page, and as states. Each
 * call takes one request or command object and returns a Response wrapper.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.Financial.Web.ServiceClients;

public interface IRunSalesSubscriptionApiServiceClient
{
    [MustUseReturnValue]
    Response<IList<CustomerSubscriptionNextRunCandidate>> GetCustomerSubscriptionsCandidatesToRun(GetCustomerSubscriptionsCandidatesToRunRequest request);

    [MustUseReturnValue]
    Response<RunSalesSubscriptionsRequisitionsPage> GetRunSalesSubscriptionsRequisitionsPage(
        GetRunSalesSubscriptionsRequisitionsPageRequest request);

    [MustUseReturnValue]
    Response<IList<KeyedResult<int, RunSalesSubscriptionsRequisition>>> GetRunSubscriptionsRequisitions(
        GetRunSubscriptionsRequisitionsRequest request);

    [MustUseReturnValue]
    Response<IList<KeyedResult<int, BackgroundWorkerRequisitionState>>> GetRunSubscriptionsRequisitionsStates(
        GetRunSubscriptionsRequisitionsStatesRequest request);

    [MustUseReturnValue]
    Response<SubscriptionsCandidatesToRun> GetSubscriptionsCandidatesToRun(GetSubscriptionsCandidatesToRunRequest request);

    [MustUseReturnValue]
    Response<RunSubscriptionsResult> RunSubscriptions(RunSubscriptionsCommand command);
}
