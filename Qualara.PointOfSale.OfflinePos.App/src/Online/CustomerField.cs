
namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// One on-receipt additional-data field of the event customer: which field prints,
/// whether it is mandatory, its choice list and the live value resolved for it.
/// </summary>
/// <param name="SystemName">System name of the field.</param>
/// <param name="Name">Display name.</param>
/// <param name="Kind">Column kind of the field.</param>
/// <param name="IsMandatory">The field is mandatory and always printed.</param>
/// <param name="Options">Indexed choice list — (index, label) pairs.</param>
/// <param name="Value">Live value of the field.</param>
public sealed record CustomerField(
    string SystemName,
    string Name,
    CustomerFieldKind Kind,
    bool IsMandatory,
    IReadOnlyList<(int Index, string Label)>? Options,
    string? Value)
{
    /// <summary>Footer section / screen area group.</summary>
    public string? Group { get; init; }
}
