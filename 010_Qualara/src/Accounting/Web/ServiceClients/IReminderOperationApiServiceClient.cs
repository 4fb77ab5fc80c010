/*
 * Blocking reminder operation contract: two paged reads, a count and two commands, each returning
 * a Response marked with MustUseReturnValue.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IReminderOperationApiServiceClient
    {
        [MustUseReturnValue]
        Response<GetDebtorReminderOperationsPageResult> GetDebtorReminderOperationsPage(GetDebtorReminderOperationsPageRequest request);

        [MustUseReturnValue]
        Response<GetDueDebtorEntriesPageResult> GetDueDebtorEntriesPage(GetDueDebtorEntriesPageRequest request);

        [MustUseReturnValue]
        Response<int> GetPendingRemindersCount(GetPendingRemindersCountRequest request);

        /// <summary>
        /// Settlement and reminder runs take commands and return their own result types, unlike the
        /// reads above, which take requests.
        /// </summary>
        [MustUseReturnValue]
        Response<PerformDueEntriesAutomaticSettlementResult> PerformDueEntriesAutomaticSettlement(PerformDueEntriesAutomaticSettlementCommand command);

        [MustUseReturnValue]
        Response<PerformReminderResult> PerformReminder(PerformReminderCommand command);
    }
}
