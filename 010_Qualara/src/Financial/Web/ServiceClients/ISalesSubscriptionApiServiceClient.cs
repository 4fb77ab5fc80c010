/*
 * Declares the blocking calls a web client makes to the sales subscription API, each taking one
 * request or command and returning its result wrapped in Response<T>.
 * ISalesSubscriptionApiServiceAsyncClient extends this interface, so any implementation of the
 * async client must also implement these methods.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;
using System.Collections.Generic;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface ISalesSubscriptionApiServiceClient
    {
        [MustUseReturnValue]
        Response<Unit> ActivateSalesSubscription(ActivateSalesSubscriptionCommand command);
        /// <summary>
        /// The rental option check returns a RentalOptionCanBeUsedCheckResult, while the system
        /// name check below returns a bare bool.
        /// </summary>
        [MustUseReturnValue]
        Response<RentalOptionCanBeUsedCheckResult> CheckRentalOptionCanBeUsed(CheckRentalOptionCanBeUsedRequest request);
        [MustUseReturnValue]
        Response<bool> CheckSubscriptionSystemNameUnique(CheckSubscriptionSystemNameUniqueRequest request);
        [MustUseReturnValue]
        Response<CreateResult> CreateSalesSubscription(CreateSalesSubscriptionCommand command);
        /// <summary>
        /// Deletion returns DeleteSalesSubscriptionResult, whereas activation, pausing and updating
        /// return Response&lt;Unit&gt;.
        /// </summary>
        [MustUseReturnValue]
        Response<DeleteSalesSubscriptionResult> DeleteSalesSubscription(DeleteSalesSubscriptionCommand command);
        [MustUseReturnValue]
        Response<IList<SalesSubscriptionRentalOptionDescriptor>> GetAllSalesSubscriptionRentalOptions(GetAllSalesSubscriptionRentalOptionsRequest request);
        [MustUseReturnValue]
        Response<GetResult<SalesSubscription>> GetSalesSubscription(GetSalesSubscriptionRequest request);
        [MustUseReturnValue]
        Response<GetListResult<SalesSubscriptionHistoricRecord>> GetSalesSubscriptionHistoricRecordsForRequisition(GetSalesSubscriptionHistoricRecordsForRequisitionRequest request);
        /// <summary>
        /// The historic records page has its own result type, unlike the requisition variant above,
        /// which uses GetListResult.
        /// </summary>
        [MustUseReturnValue]
        Response<SalesSubscriptionHistoricRecordsPage> GetSalesSubscriptionHistoricRecordsPage(GetSalesSubscriptionHistoricRecordsPageRequest request);
        [MustUseReturnValue]
        Response<IList<SalesSubscriptionRentalOptionInfo>> GetSalesSubscriptionRentalOptions(GetSalesSubscriptionRentalOptionsRequest request);
        [MustUseReturnValue]
        Response<GetSalesSubscriptionsPageResult> GetSalesSubscriptionsPage(GetSalesSubscriptionsPageRequest request);
        [MustUseReturnValue]
        Response<Unit> PauseSalesSubscription(PauseSalesSubscriptionCommand command);
        /// <summary>
        /// This is a command with no data in its result; a caller learns the outcome only from the
        /// Response wrapper.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> RetrySalesSubscriptionSynchronizationToBillwerk(RetrySalesSubscriptionSynchronizationToBillwerkCommand command);
        [MustUseReturnValue]
        Response<Unit> UpdateSalesSubscription(UpdateSalesSubscriptionCommand command);
    }
}
