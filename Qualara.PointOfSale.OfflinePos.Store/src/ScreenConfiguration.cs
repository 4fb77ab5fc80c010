namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>The kernel's own screens.</summary>
public sealed record ScreenConfiguration(
    IReadOnlyList<ScreenButton> Buttons,
    bool ShowNumericKeyboard,
    IReadOnlyList<ProductTab> Tabs,
    IReadOnlyList<PaymentOption> PaymentOptions,
    IReadOnlyList<ToolbarButton> Toolbars);
