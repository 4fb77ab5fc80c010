namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>A variant of a product with its stock, for the variant choice.</summary>
public sealed record VariantOption(int VariantId, string Name, string? Identifier, decimal? Stock);

/// <summary>A button of a toolbar: its toolbar and place on it, its width and tooltip, and what it does.</summary>
public sealed record ToolbarButton(int Toolbar, int Order, double? WidthPercent, string? Tooltip, ScreenButton Button);

/// <summary>A sale or payout the server could not import for a register.</summary>
public sealed record RegisterImportProblem(string Kind, string Id, string? Message);
