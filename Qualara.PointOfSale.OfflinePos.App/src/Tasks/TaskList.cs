namespace Qualara.PointOfSale.OfflinePos.App.Tasks;

/// <summary>
/// A loaded list of <see cref="TaskItem"/>s.
/// </summary>
/// <param name="Tasks">The tasks.</param>
/// <param name="FetchedAt">When the tasks were fetched / assembled; <c>null</c> when unknown.</param>
public sealed record TaskList(IReadOnlyList<TaskItem> Tasks, DateTimeOffset? FetchedAt);
