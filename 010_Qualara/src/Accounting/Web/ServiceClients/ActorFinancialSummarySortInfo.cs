/*
 * Sort request for actor financial summaries. The sort property and the direction are both
 * required and set in the initializer.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;
public class ActorFinancialSummarySortInfo {
    public required ActorFinancialSummarySortProperty Property { get; set; }
    public required SortDirection SortDirection { get; set; }
}
