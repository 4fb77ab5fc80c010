using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using Avalonia.Metadata;
using Qualara.SyncTool.Common;

// FixedWidthDialog.axaml writes {Localize Key} without a prefix.
[assembly: XmlnsDefinition("https://github.com/avaloniaui", "Qualara.SyncTool.UI.Avalonia")]

namespace Qualara.SyncTool.UI.Avalonia;

public partial class App : Application
{
    public override void Initialize()
    {
        AvaloniaXamlLoader.Load(this);
        // The SyncTool raises its change events through UiBridge; here they go to Avalonia's UI thread.
        UiBridge.Backend = new AvaloniaUiDispatcher();
    }

    public override void OnFrameworkInitializationCompleted()
    {
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            desktop.MainWindow = new MainWindow();
        }

        base.OnFrameworkInitializationCompleted();
    }
}
