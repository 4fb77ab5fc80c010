namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>What a sale-menu entry does: run its sale-screen command, or open one of the screen's own dialogs.</summary>
public enum SaleMenuItem
{
    Command,
    Resume,
    Reserve,
    Discounts,
    ReturnSale,
    Invoice,
    SalesOrder,
    Deposit,
    Profit,
    UseExchangeLabel,
    Budget,
    Payout,
    LatestReceipt,
    LatestCardReceipt,
    XReport,
    RegisterClosing,
    RegisterClosings,
    TerminalSettlement,
    ScanSheet,
    SyncNow,
    ToggleOffline,
    ToggleLayout,
}
