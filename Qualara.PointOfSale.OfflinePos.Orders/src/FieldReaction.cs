namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>A field interaction's effect on the document.</summary>
public sealed record FieldReaction(IReadOnlyList<ReactionProduct> Add, string? Cause, string? RemoveCause);
