using System;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// An order slot in the calendar grid.
/// </summary>
public sealed record CalendarOrderSlot(DateTimeOffset? From, DateTimeOffset? To, int? UserId);
