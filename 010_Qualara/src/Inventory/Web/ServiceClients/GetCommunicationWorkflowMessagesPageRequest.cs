using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Date filters mix NullableDateRangeFilter for approval and completion with a Range for SentAt,
/// and each is skipped when unset.
/// </summary>
public class GetCommunicationWorkflowMessagesPageRequest : IRequest, IGetEntryPageRequestBase
{
    public Optional<IList<int>> ActorIds { get; set; }

    public Optional<NullableDateRangeFilter?> ApprovedAt { get; set; }

    public Optional<NullableDateRangeFilter?> CompletedAt { get; set; }

    /// <summary>
    /// Specifies the amount of entries to return (page size).
    /// </summary>
    public required int Count { get; set; }

    public Optional<IList<int>> Ids { get; set; }

    public bool? IncludeOverallEntryCount { get; set; }

    /// <summary>
    /// Specifies the offset for results, allowing pagination by skipping a specific number of entries from the beginning.
    /// </summary>
    public required int Offset { get; set; }

    public Optional<IList<int>> OrganizationalUnitIds { get; set; }

    public Optional<IList<int>> ProductInstanceIds { get; set; }

    public Optional<Range<DateTimeOffset?>?> SentAt { get; set; }

    /// <summary>
    /// Provides sorting criteria for the result set.
    /// </summary>
    public IList<CommunicationWorkflowMessageSortInfo> SortInfo { get; set; } = [];

    /// <summary>
    /// An empty list is a set value and may match nothing.
    /// </summary>
    public Optional<List<CommunicationWorkflowStepState>> States { get; set; }

    public Optional<string?> WorkflowStepDescriptionPattern { get; set; }

    public Optional<IList<int>> WorkflowTypeIds { get; set; }
}
