namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>One pending service message.</summary>
public sealed record InstanceServiceMessage(
    int Id,
    string Type,
    string Step,
    string Customer,
    string SendTo,
    DateTimeOffset ScheduledFor,
    DateTimeOffset? ApprovedAt,
    DateTimeOffset? CompletedAt,
    string State,
    string Error);
