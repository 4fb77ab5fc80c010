/*
 * Adds Task-returning versions of the sales subscription calls to
 * ISalesSubscriptionApiServiceClient, which it extends. Because of that, an implementation
 * supplies both the blocking and the asynchronous form of each operation. Each async method takes
 * the same request or command type as its synchronous counterpart and wraps the same Response<T>
 * in a Task. The calls cover the subscription life cycle (create, activate, pause, update and
 * delete), the name uniqueness and rental option checks, historic records, paging, and a retry of
 * synchronization.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface ISalesSubscriptionApiServiceAsyncClient : ISalesSubscriptionApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<Unit>> ActivateSalesSubscriptionAsync(ActivateSalesSubscriptionCommand command);
        [MustUseReturnValue]
        Task<Response<RentalOptionCanBeUsedCheckResult>> CheckRentalOptionCanBeUsedAsync(CheckRentalOptionCanBeUsedRequest request);
        [MustUseReturnValue]
        Task<Response<bool>> CheckSubscriptionSystemNameUniqueAsync(CheckSubscriptionSystemNameUniqueRequest request);
        /// <summary>
        /// Creation returns a CreateResult, while activate, pause, update and the retry command
        /// return Response&lt;Unit&gt;.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<CreateResult>> CreateSalesSubscriptionAsync(CreateSalesSubscriptionCommand command);
        /// <summary>
        /// Deletion returns a DeleteSalesSubscriptionResult rather than Unit, unlike the other
        /// life-cycle commands.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<DeleteSalesSubscriptionResult>> DeleteSalesSubscriptionAsync(DeleteSalesSubscriptionCommand command);
        /// <summary>
        /// There are two rental option reads: this one returns
        /// SalesSubscriptionRentalOptionDescriptor items, while
        /// GetSalesSubscriptionRentalOptionsAsync returns SalesSubscriptionRentalOptionInfo items,
        /// each with its own request type.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<IList<SalesSubscriptionRentalOptionDescriptor>>> GetAllSalesSubscriptionRentalOptionsAsync(GetAllSalesSubscriptionRentalOptionsRequest request);
        [MustUseReturnValue]
        Task<Response<GetResult<SalesSubscription>>> GetSalesSubscriptionAsync(GetSalesSubscriptionRequest request);
        /// <summary>
        /// Historic records come either as a list for one requisition here or as a page result in
        /// the next method.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetListResult<SalesSubscriptionHistoricRecord>>> GetSalesSubscriptionHistoricRecordsForRequisitionAsync(GetSalesSubscriptionHistoricRecordsForRequisitionRequest request);
        [MustUseReturnValue]
        Task<Response<SalesSubscriptionHistoricRecordsPage>> GetSalesSubscriptionHistoricRecordsPageAsync(GetSalesSubscriptionHistoricRecordsPageRequest request);
        [MustUseReturnValue]
        Task<Response<IList<SalesSubscriptionRentalOptionInfo>>> GetSalesSubscriptionRentalOptionsAsync(GetSalesSubscriptionRentalOptionsRequest request);
        [MustUseReturnValue]
        Task<Response<GetSalesSubscriptionsPageResult>> GetSalesSubscriptionsPageAsync(GetSalesSubscriptionsPageRequest request);
        [MustUseReturnValue]
        Task<Response<Unit>> PauseSalesSubscriptionAsync(PauseSalesSubscriptionCommand command);
        [MustUseReturnValue]
        Task<Response<Unit>> RetrySalesSubscriptionSynchronizationToBillwerkAsync(RetrySalesSubscriptionSynchronizationToBillwerkCommand command);
        [MustUseReturnValue]
        Task<Response<Unit>> UpdateSalesSubscriptionAsync(UpdateSalesSubscriptionCommand command);
    }
}
