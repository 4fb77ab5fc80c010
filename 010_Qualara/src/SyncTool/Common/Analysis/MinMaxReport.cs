namespace Qualara.SyncTool.Common.Analysis;

/// <summary>
/// One filter-pickable item for the min/max report.
/// </summary>
public sealed record MinMaxChoice(int Id, string Name);

/// <summary>
/// The filter choices for stores, categories and suppliers, each as id and name.
/// </summary>
public sealed record MinMaxChoices(
    IReadOnlyList<MinMaxChoice> Stores,
    IReadOnlyList<MinMaxChoice> Categories,
    IReadOnlyList<MinMaxChoice> Suppliers);
