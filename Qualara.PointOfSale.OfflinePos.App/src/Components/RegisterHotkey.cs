using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>A request to an overlay to show itself because of a keyboard shortcut.</summary>
[Closed(typeof(PaymentHotkey), typeof(ProductHotkey), typeof(QuickCreateHotkey), typeof(PageHotkey), typeof(CommandHotkey))]
public abstract record RegisterHotkey;
