/*
 * Describes one page of debtor reminder operations with a required Count and Offset, plus optional
 * filters on actor, execution time range, organizational units and reminder kinds.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetDebtorReminderOperationsPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }
        public required int Offset { get; set; }
        public Optional<int> ActorId { get; set; }
        public Optional<Range<DateTimeOffset?>> ExecutedAt { get; set; }
        /// <summary>
        /// IdsToExclude and IdsToInclude are separate optional read-only lists, so either, both or
        /// neither can be given.
        /// </summary>
        public Optional<IReadOnlyList<int>> IdsToExclude { get; set; }
        public Optional<IReadOnlyList<int>> IdsToInclude { get; set; }
        public bool? IncludeOverallEntryCount { get; set; }
        public Optional<IList<int>> OrganizationalUnitIds { get; set; }
        public Optional<IList<DebtorReminderKind>> ReminderKinds { get; set; }
    }
}
