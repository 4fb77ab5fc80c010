/*
 * Requests a page of task occurrences, with the properties to load and Optional state filters.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients;

public class GetNotScheduledTasksOccurrencesPageRequest
    : IRequest, IGetEntryPageRequestBase
{
    /// <summary>
    /// Count and Offset are required plain ints with no range check here. IncludeOverallEntryCount
    /// is a nullable bool, not an Optional.
    /// </summary>
    public required int Count { get; set; }

    public bool? IncludeOverallEntryCount { get; set; }

    public required int Offset { get; set; }

    public required TaskProperties PropertiesToLoad { get; set; }

    public Optional<TaskStateFilterKind[]> TaskStateFilters { get; set; }
}
