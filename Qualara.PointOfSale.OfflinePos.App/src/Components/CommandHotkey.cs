using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>A configured command hotkey.</summary>
public sealed record CommandHotkey(SaleScreenButtonCommandKind Command) : RegisterHotkey;
