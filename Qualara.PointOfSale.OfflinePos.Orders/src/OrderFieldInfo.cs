namespace Qualara.PointOfSale.OfflinePos.Orders
{
    /// <summary>
    /// A configured order field: its system name keys the value in the order's field values, and <see cref="Options"/> holds its selectable options.
    /// </summary>
    public sealed record OrderFieldInfo(Guid Uuid, string SystemName, string Name, OrderFieldKind Kind, bool IsMandatory, IReadOnlyList<(int Id, string Name)> Options, int EavFieldId = 0);
}
