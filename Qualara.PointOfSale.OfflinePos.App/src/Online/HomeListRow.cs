/*
 * Immutable row for the home-page lists. The positional fields hold number, party, subject, dates,
 * amount and a state marker, and the init-only properties carry optional extras.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>Eine Zeile in einer der Listen der Startseite.</summary>
public sealed record HomeListRow(int Id, string? Number, string? Name, string? Subject, DateTimeOffset? Date, DateTimeOffset? Due, decimal Amount, string? State)
{
    public string? Original { get; init; }
    public string? TypeName { get; init; }
    public string? Reference { get; init; }
    public string? Instance { get; init; }
    public int? OrganizationalUnitId { get; init; }
    public int? OperatorUserId { get; init; }
}
