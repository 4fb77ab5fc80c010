/*
 * Declares the awaitable reminder operation client, which inherits
 * IReminderOperationApiServiceClient. Each Task-returning member here matches a blocking member
 * with the same argument. Together they cover debtor operation pages, due entry pages, a pending
 * reminder count, automatic settlement of due entries and performing reminders.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IReminderOperationApiServiceAsyncClient : IReminderOperationApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<GetDebtorReminderOperationsPageResult>> GetDebtorReminderOperationsPageAsync(GetDebtorReminderOperationsPageRequest request);

        [MustUseReturnValue]
        Task<Response<GetDueDebtorEntriesPageResult>> GetDueDebtorEntriesPageAsync(GetDueDebtorEntriesPageRequest request);

        /// <summary>
        /// The count arrives as an int inside Response, not as a page object.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<int>> GetPendingRemindersCountAsync(GetPendingRemindersCountRequest request);

        [MustUseReturnValue]
        Task<Response<PerformDueEntriesAutomaticSettlementResult>> PerformDueEntriesAutomaticSettlementAsync(PerformDueEntriesAutomaticSettlementCommand command);

        [MustUseReturnValue]
        Task<Response<PerformReminderResult>> PerformReminderAsync(PerformReminderCommand command);
    }
}
