/*
 * Holds one page of debtor reminder operations and an optional overall count, and Entries starts
 * as an empty list rather than null.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetDebtorReminderOperationsPageResult : IPageResult<DebtorReminderOperation>
    {
        public int? OverallEntryCount { get; set; }
        
        public IList<DebtorReminderOperation> Entries { get; set; }
        
        public GetDebtorReminderOperationsPageResult()
        {
            Entries = new List<DebtorReminderOperation>();
        }
    }
}
