/*
 * Declares the caller-side contract for incoming email inboxes. It covers creating, reading,
 * paging, updating and deleting inboxes, looking one up by organizational unit, and enqueueing
 * synchronization for one inbox or by organizational units. It also reads synchronization
 * requisitions by id and assigns organizational units to accounting incoming emails. Writes take
 * Command types and reads take Request types, with each result wrapped in Response<T>. The async
 * interface extends the synchronous one and adds a Task-returning twin per member, so implementers
 * supply both.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Communication.Web.ServiceClients
{
    public interface IIncomingEmailInboxApiServiceClient
    {
        [MustUseReturnValue]
        Response<Unit> AssignOrganizationalUnitsToAccountingIncomingEmails(AssignOrganizationalUnitsToAccountingIncomingEmailsCommand command);

        [MustUseReturnValue]
        Response<CreateIncomingEmailInboxResult> CreateIncomingEmailInbox(CreateIncomingEmailInboxCommand command);

        [MustUseReturnValue]
        Response<DeleteResultCode> DeleteIncomingEmailInbox(DeleteIncomingEmailInboxCommand command);

        /// <summary>
        /// Both enqueue members return dedicated result types, unlike the assign and update
        /// commands, which return only Unit.
        /// </summary>
        [MustUseReturnValue]
        Response<EnqueueSyncIncomingEmailInboxResult> EnqueueSyncIncomingEmailInbox(EnqueueSyncIncomingEmailInboxCommand command);
        
        [MustUseReturnValue]
        Response<EnqueueSyncIncomingEmailInboxesByOrganizationalUnitsResult> EnqueueSyncIncomingEmailInboxesByOrganizationalUnits(EnqueueSyncIncomingEmailInboxesByOrganizationalUnitsCommand command);
        
        /// <summary>
        /// Returns bare int ids in an IList, not inbox entities. Use
        /// GetIncomingEmailInboxByOrganizationalUnit to read the inbox of one unit.
        /// </summary>
        [MustUseReturnValue]
        Response<IList<int>> GetAccessibleOrganizationalUnitIdsWithIncomingEmailInboxes(GetAccessibleOrganizationalUnitIdsWithIncomingEmailInboxesRequest request);

        [MustUseReturnValue]
        Response<GetResult<IncomingEmailInbox>> GetIncomingEmailInbox(GetIncomingEmailInboxRequest request);

        /// <summary>
        /// Yields the same GetResult&lt;IncomingEmailInbox&gt; as GetIncomingEmailInbox, but is
        /// reached through an organizational unit request instead.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<IncomingEmailInbox>> GetIncomingEmailInboxByOrganizationalUnit(GetIncomingEmailInboxByOrganizationalUnitRequest request);

        [MustUseReturnValue]
        Response<IncomingEmailInboxPageResult> GetIncomingEmailInboxPage(GetIncomingEmailInboxPageRequest request);

        /// <summary>
        /// Each entry pairs an int key with a SynchronizeIncomingEmailsRequisition, so results are
        /// matched by key, not position. The list is typed IList here, where the email client's
        /// by-ids read uses List.
        /// </summary>
        [MustUseReturnValue]
        Response<IList<KeyedResult<int, SynchronizeIncomingEmailsRequisition>>> GetSynchronizeIncomingEmailsRequisitionsByIds(GetSynchronizeIncomingEmailsRequisitionsByIdsRequest request);

        [MustUseReturnValue]
        Response<Unit> UpdateIncomingEmailInbox(UpdateIncomingEmailInboxCommand command);
    }

    /// <summary>
    /// Inherits all eleven synchronous members, so an implementation carries twenty-two in total.
    /// </summary>
    public interface IIncomingEmailInboxApiServiceAsyncClient : IIncomingEmailInboxApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<Unit>> AssignOrganizationalUnitsToAccountingIncomingEmailsAsync(AssignOrganizationalUnitsToAccountingIncomingEmailsCommand command);

        [MustUseReturnValue]
        Task<Response<CreateIncomingEmailInboxResult>> CreateIncomingEmailInboxAsync(CreateIncomingEmailInboxCommand command);

        [MustUseReturnValue]
        Task<Response<DeleteResultCode>> DeleteIncomingEmailInboxAsync(DeleteIncomingEmailInboxCommand command);

        [MustUseReturnValue]
        Task<Response<EnqueueSyncIncomingEmailInboxResult>> EnqueueSyncIncomingEmailInboxAsync(EnqueueSyncIncomingEmailInboxCommand command);

        [MustUseReturnValue]
        Task<Response<EnqueueSyncIncomingEmailInboxesByOrganizationalUnitsResult>> EnqueueSyncIncomingEmailInboxesByOrganizationalUnitsAsync(EnqueueSyncIncomingEmailInboxesByOrganizationalUnitsCommand command);

        [MustUseReturnValue]
        Task<Response<IList<int>>> GetAccessibleOrganizationalUnitIdsWithIncomingEmailInboxesAsync(GetAccessibleOrganizationalUnitIdsWithIncomingEmailInboxesRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<IncomingEmailInbox>>> GetIncomingEmailInboxAsync(GetIncomingEmailInboxRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<IncomingEmailInbox>>> GetIncomingEmailInboxByOrganizationalUnitAsync(GetIncomingEmailInboxByOrganizationalUnitRequest request);

        [MustUseReturnValue]
        Task<Response<IncomingEmailInboxPageResult>> GetIncomingEmailInboxPageAsync(GetIncomingEmailInboxPageRequest request);
        
        [MustUseReturnValue]
        Task<Response<IList<KeyedResult<int, SynchronizeIncomingEmailsRequisition>>>> GetSynchronizeIncomingEmailsRequisitionsByIdsAsync(GetSynchronizeIncomingEmailsRequisitionsByIdsRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateIncomingEmailInboxAsync(UpdateIncomingEmailInboxCommand command);
    }
}
