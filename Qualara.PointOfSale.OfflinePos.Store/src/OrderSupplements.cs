namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>One selectable option of a supplement set.</summary>
public sealed record SupplementOption(
    int Id, int ProductId, int? VariantId, string Name, string Identifier,
    int Min, int Max, int Default, int Order, decimal? CustomPrice);

/// <summary>A named set of selectable options.</summary>
public sealed record SupplementSet(int Id, string Name, int Order, IReadOnlyList<SupplementOption> Options);
