using System;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>A user or anything else an activity may be assigned to, with the id of its
/// assignee type.</summary>
public sealed record CalendarAssignee(int UserId, int AssigneeTypeId);

/// <summary>
/// The tablet's own calendar feed: where it is, when it was created and whether it
/// includes customers.
/// </summary>
public sealed record CalendarFeedInfo(string Path, DateTimeOffset CreatedAt, bool IncludeCustomers);
