// Stand-in for the one WinForms call of the Windows shell's WindowsSetup (System.Windows.Forms.Application.Restart), which this machine
// lacks: it ends the running web app, and the host starts again from the top (Program.Main), as a restarted process would.
namespace System.Windows.Forms;

static class Application
{
    public static void Restart() => Qualara.Stubs.PosHost.Program.Restart();
}
