using Qualara.Scheduling.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

// Read-side projection: the orders the user is participating in over a
// date window plus day-scoped general tasks, with the logged and missing
// minutes derived from them.
public sealed record MyDayPeriod(
  DateOnly From,
  DateOnly To,
  IReadOnlyList<MyDayRow> Rows,
  IReadOnlyList<MyDayGeneralTask> GeneralTasks,
  bool MoreAvailable,
  int NormMinutes,
  DateTimeOffset? ApprovedUpTo,
  DateTimeOffset? RequestedUpTo,
  DateTimeOffset FetchedAt,
  bool IsOffline) {
  /// <summary>
  /// Sums the logged minutes of both order rows and general tasks. An empty period gives 0. Rows
  /// only on the current page count, so MoreAvailable may mean more logged time exists.
  /// </summary>
  public int LoggedMinutes => Rows.Sum(it => it.Time.Logged) + GeneralTasks.Sum(it => it.Time.Logged);
  /// <summary>
  /// Goes negative when logged exceeds the norm, e.g. norm 450, logged 480 gives -30.
  /// </summary>
  public int MissingMinutes => NormMinutes - LoggedMinutes;
}

public sealed record MyDayRow(
  int? SalesOrderId,
  string OrderIdentifier,
  string OrderType,
  string Subject,
  string? Customer,
  int? TaskId,
  string? TaskTitle,
  string? StateName,
  TaskStateKind StateKind,
  DateTimeOffset? From,
  DateTimeOffset? To,
  IReadOnlyList<int> AssigneeUserIds,
  MyDayTime Time);
