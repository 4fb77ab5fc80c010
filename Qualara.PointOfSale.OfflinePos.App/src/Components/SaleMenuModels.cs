/*
 * Immutable records describe sale-screen menu entries and the named groups that hold them.
 */
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Unless given, an entry is a SaleMenuItem.Command item with NeedsOnline false and IsReady true;
/// Command may be null.
/// </summary>
public sealed record SaleMenuEntry(
    string Caption,
    SaleScreenButtonCommandKind? Command,
    SaleMenuItem Item = SaleMenuItem.Command,
    bool NeedsOnline = false,
    bool IsReady = true);

public sealed record SaleMenuGroup(string Group, IReadOnlyList<SaleMenuEntry> Entries);
