using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Paged request whose filters are all optional.
/// </summary>
public class GetCommunicationWorkflowsPageRequest : IRequest, IGetEntryPageRequestBase
{
    /// <summary>
    /// Specifies the amount of entries to return (page size).
    /// </summary>
    public required int Count { get; set; }

    public Optional<IList<int>> Ids { get; set; }

    public bool? IncludeOverallEntryCount { get; set; }

    /// <summary>
    /// Restricts the results to one instance's workflows.
    /// </summary>
    public Optional<int> InstanceId { get; set; }

    /// <summary>
    /// Specifies the offset for results, allowing pagination by skipping a specific number of entries from the beginning.
    /// </summary>
    public required int Offset { get; set; }

    /// <summary>
    /// Provides sorting criteria for the result set.
    /// </summary>
    public IList<CommunicationWorkflowSortInfo> SortInfo { get; set; } = [];

    public Optional<List<CommunicationWorkflowState>> States { get; set; }

    public Optional<IList<int>> WorkflowTypeIds { get; set; }
}
