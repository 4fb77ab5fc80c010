// Stand-in for the shell settings of the Windows shell's window (WindowsShellSettings) and the Mac shell's page (MauiShellSettings), which this
// machine lacks: a browser tab can't be held in kiosk mode, so none is offered; the sync server is the live endpoint's,
// and a change switches it now, as the Mac shell's does (a POS_SYNC_SERVER or the setup's choice is what the next start reads).
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.Stubs.PosHost;

internal sealed class ShellSettings(SyncEndpoint endpoint) : IShellSettings
{
    public bool SupportsKiosk => false;

    public bool IsKiosk { get => false; set { } }

    public Uri? SyncServer
    {
        get => endpoint.Current;
        set
        {
            if (value is not null) endpoint.Change(value, endpoint.AccessKey);
        }
    }
}
